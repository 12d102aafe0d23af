/*
 * UGUI graphic that shows a mesh built elsewhere. OnPopulateMesh clears the generated vertices,
 * and both Rebuild at PreRender and Update each frame hand sharedMesh to the CanvasRenderer.
 * mainTexture uses the texture property when set and the material's texture otherwise. Setting a
 * different texture marks the material dirty so the canvas rebuilds it.
 */
using UnityEngine;

namespace DragonBones
{
	/**
	 * @private
	 */
	[DisallowMultipleComponent]
	[ExecuteInEditMode]
	[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
	public class UnityUGUIDisplay : UnityEngine.UI.MaskableGraphic
	{
		#region Fields
		[HideInInspector]
		public Mesh sharedMesh;

		private Texture _texture;

		#endregion

		#region Properties

		public override Texture mainTexture
		{
			get { return _texture == null ? material.mainTexture : _texture; }
		}

		public Texture texture
		{
			get { return _texture; }
			set
			{
				if (_texture == value)
				{
					return;
				}

				_texture = value;

				SetMaterialDirty();
			}
		}
		#endregion

		#region Private

		protected override void OnPopulateMesh(UnityEngine.UI.VertexHelper vh)
		{
			vh.Clear();
		}

		public override void Rebuild(UnityEngine.UI.CanvasUpdate update)
		{
			base.Rebuild(update);

			if (canvasRenderer.cull)
			{
				return;
			}

			if (update == UnityEngine.UI.CanvasUpdate.PreRender)
			{
				canvasRenderer.SetMesh(sharedMesh);
			}
		}

		private void Update()
		{
			canvasRenderer.SetMesh(sharedMesh);
		}
		#endregion

	}
}

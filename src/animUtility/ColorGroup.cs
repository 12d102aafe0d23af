/*
 * Keeps the full colour of a set of child objects in step with a set of parent objects, across UI
 * Graphics, material colour properties, TextMeshes and SpriteRenderers. Each Add call gives a
 * shared ColorBlenderer the object and a delegate reading its current colour, and records the
 * object in a per-type list. The update methods walk only the child lists and assign the
 * blenderer's result back into each child. Unlike the alpha variant there is no CanvasGroup
 * support.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace animUtility {
	public class ColorGroup {
		/// <summary>
		/// Keyed by the registered object; RemoveParent, RemoveChild and the GetBlendBy calls pass
		/// the same object to find its entry.
		/// </summary>
		private ColorBlenderer Blenderer;
		private List<Graphic> ParentGraphics = new List<Graphic>();
		private List<Material> ParentMaterials = new List<Material>();
		private List<TextMesh> ParentTextMeshes = new List<TextMesh>();
		private List<SpriteRenderer> ParentSprites = new List<SpriteRenderer>();
		private List<Graphic> ChildGraphics = new List<Graphic>();
		private List<Material> ChildMaterials = new List<Material>();
		private List<TextMesh> ChildTextMeshes = new List<TextMesh>();
		private List<SpriteRenderer> ChildSprites = new List<SpriteRenderer>();

		/// <summary>
		/// One property name per material for parents and children alike; re-adding a material
		/// replaces the stored name.
		/// </summary>
		private Dictionary<Material, string> MaterialProperties = new Dictionary<Material, string>();

		public ColorGroup() {
			Blenderer = new ColorBlenderer();
		}

		//==============================================================================
		// 親の追加
		//==============================================================================
		public void AddParent(Graphic parent) {
			// Captured lambda reads the colour at each call, not at registration time.
			Blenderer.AddParent(parent, () => { return parent.color; });
			ParentGraphics.Add(parent);
		}
		public void AddParent(Material parent, string property) {
			// GetColor reads the named colour property, so the material must define it under that
			// name.
			Blenderer.AddParent(parent, () => { return parent.GetColor(property); });
			ParentMaterials.Add(parent);
			MaterialProperties[parent] = property;
		}
		public void AddParent(TextMesh parent) {
			Blenderer.AddParent(parent, () => { return parent.color; });
			ParentTextMeshes.Add(parent);
		}
		public void AddParent(SpriteRenderer parent) {
			Blenderer.AddParent(parent, () => { return parent.color; });
			ParentSprites.Add(parent);
		}

		//==============================================================================
		// 親の削除
		//==============================================================================
		public void RemoveParent(Graphic parent) {
			Blenderer.RemoveParent(parent);
			// Removes the first matching entry only; removing an object never added leaves the
			// list unchanged.
			ParentGraphics.Remove(parent);
		}
		public void RemoveParent(Material parent) {
			Blenderer.RemoveParent(parent);
			ParentMaterials.Remove(parent);
		}
		public void RemoveParent(TextMesh parent) {
			Blenderer.RemoveParent(parent);
			ParentTextMeshes.Remove(parent);
		}
		public void RemoveParent(SpriteRenderer parent) {
			Blenderer.RemoveParent(parent);
			ParentSprites.Remove(parent);
		}

		//==============================================================================
		// 子の追加
		//==============================================================================
		public void AddChild(Graphic child) {
			Blenderer.AddChild(child, () => { return child.color; });
			ChildGraphics.Add(child);
		}
		public void AddChild(Material child, string property) {
			Blenderer.AddChild(child, () => { return child.GetColor(property); });
			ChildMaterials.Add(child);
			// Both update methods look up this name to choose which property SetColor writes.
			MaterialProperties[child] = property;
		}
		public void AddChild(TextMesh child) {
			Blenderer.AddChild(child, () => { return child.color; });
			ChildTextMeshes.Add(child);
		}
		public void AddChild(SpriteRenderer child) {
			Blenderer.AddChild(child, () => { return child.color; });
			ChildSprites.Add(child);
		}

		//==============================================================================
		// 子の削除
		//==============================================================================
		public void RemoveChild(Graphic child) {
			Blenderer.RemoveChild(child);
			ChildGraphics.Remove(child);
		}
		public void RemoveChild(Material child) {
			Blenderer.RemoveChild(child);
			ChildMaterials.Remove(child);
		}
		public void RemoveChild(TextMesh child) {
			Blenderer.RemoveChild(child);
			ChildTextMeshes.Remove(child);
		}
		public void RemoveChild(SpriteRenderer child) {
			Blenderer.RemoveChild(child);
			ChildSprites.Remove(child);
		}

		//==============================================================================
		// 色の同時変更
		//==============================================================================
		//親の値から子の値を変更
		public void UpdateByParent() {
			// The whole Color, alpha included, is replaced with the blended value, so the child's
			// own RGB is not kept.
			foreach (Graphic child in ChildGraphics) {
				child.color = Blenderer.GetBlendByParent(child);
			}
			foreach (Material child in ChildMaterials) {
				// Always present for listed materials, because AddChild stores it before the
				// material is listed.
				string property = MaterialProperties[child];
				child.SetColor(property, Blenderer.GetBlendByParent(child));
			}
			foreach (TextMesh child in ChildTextMeshes) {
				child.color = Blenderer.GetBlendByParent(child);
			}
			foreach (SpriteRenderer child in ChildSprites) {
				child.color = Blenderer.GetBlendByParent(child);
			}
		}
		//子の値を基準に子の値を変更
		public void UpdateByChild() {
			// Same order and write-back as UpdateByParent, with the value from GetBlendByChild
			// instead.
			foreach (Graphic child in ChildGraphics) {
				child.color = Blenderer.GetBlendByChild(child);
			}
			foreach (Material child in ChildMaterials) {
				string property = MaterialProperties[child];
				child.SetColor(property, Blenderer.GetBlendByChild(child));
			}
			foreach (TextMesh child in ChildTextMeshes) {
				child.color = Blenderer.GetBlendByChild(child);
			}
			foreach (SpriteRenderer child in ChildSprites) {
				child.color = Blenderer.GetBlendByChild(child);
			}
		}
	}
}

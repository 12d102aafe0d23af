/*
 * Keeps the alpha of a set of child objects in step with a set of parent objects, across UI
 * Graphics, material float properties, TextMeshes, CanvasGroups and SpriteRenderers. Each Add call
 * hands the object and a delegate that reads its current alpha to a shared FloatBlenderer, and
 * records the object in a per-type list. The update methods walk only the child lists, ask the
 * blenderer for a value and write it back into each child. Objects must be added before an update
 * to take part.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace animUtility {
	public class AlphaGroup {
		/// <summary>
		/// Holds every registered parent and child with its alpha getter; the object itself is the
		/// key later passed to RemoveParent, RemoveChild and the GetBlendBy calls.
		/// </summary>
		private FloatBlenderer Blenderer;
		/// <summary>
		/// Parent lists are filled and emptied in step with the blenderer, but neither update
		/// method reads them.
		/// </summary>
		private List<Graphic> ParentGraphics = new List<Graphic>();
		private List<Material> ParentMaterials = new List<Material>();
		private List<TextMesh> ParentTextMeshes = new List<TextMesh>();
		private List<CanvasGroup> ParentCanvasGroups = new List<CanvasGroup>();
		private List<SpriteRenderer> ParentSprites = new List<SpriteRenderer>();
		private List<Graphic> ChildGraphics = new List<Graphic>();
		private List<Material> ChildMaterials = new List<Material>();
		private List<TextMesh> ChildTextMeshes = new List<TextMesh>();
		private List<CanvasGroup> ChildCanvasGroups = new List<CanvasGroup>();
		private List<SpriteRenderer> ChildSprites = new List<SpriteRenderer>();

		/// <summary>
		/// One property name per material, shared by parents and children, so adding the same
		/// material again replaces its name with the later one.
		/// </summary>
		private Dictionary<Material, string> MaterialProperties = new Dictionary<Material, string>();

		public AlphaGroup() {
			Blenderer = new FloatBlenderer();
		}

		//==============================================================================
		// 親の追加
		//==============================================================================
		public void AddParent(Graphic parent) {
			// The lambda captures the object and reads its alpha each time the blenderer calls it,
			// so later changes to the parent are seen.
			Blenderer.AddParent(parent, () => { return parent.color.a; });
			ParentGraphics.Add(parent);
		}
		public void AddParent(Material parent, string property) {
			// Reads the named float property, which is the value treated as alpha for materials.
			Blenderer.AddParent(parent, () => { return parent.GetFloat(property); });
			ParentMaterials.Add(parent);
			MaterialProperties[parent] = property;
		}
		public void AddParent(TextMesh parent) {
			Blenderer.AddParent(parent, () => { return parent.color.a; });
			ParentTextMeshes.Add(parent);
		}
		public void AddParent(CanvasGroup parent) {
			Blenderer.AddParent(parent, () => { return parent.alpha; });
			ParentCanvasGroups.Add(parent);
		}
		public void AddParent(SpriteRenderer parent) {
			Blenderer.AddParent(parent, () => { return parent.color.a; });
			ParentSprites.Add(parent);
		}

		//==============================================================================
		// 親の削除
		//==============================================================================
		public void RemoveParent(Graphic parent) {
			Blenderer.RemoveParent(parent);
			// List.Remove drops only the first matching entry, so an object added twice is still
			// listed once; an object never added leaves the list unchanged.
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
		public void RemoveParent(CanvasGroup parent) {
			Blenderer.RemoveParent(parent);
			ParentCanvasGroups.Remove(parent);
		}
		public void RemoveParent(SpriteRenderer parent) {
			Blenderer.RemoveParent(parent);
			ParentSprites.Remove(parent);
		}

		//==============================================================================
		// 子の追加
		//==============================================================================
		public void AddChild(Graphic child) {
			Blenderer.AddChild(child, () => { return child.color.a; });
			ChildGraphics.Add(child);
		}
		public void AddChild(Material child, string property) {
			Blenderer.AddChild(child, () => { return child.GetFloat(property); });
			ChildMaterials.Add(child);
			// Needed by both update methods, which look up the property name to write back into.
			MaterialProperties[child] = property;
		}
		public void AddChild(TextMesh child) {
			Blenderer.AddChild(child, () => { return child.color.a; });
			ChildTextMeshes.Add(child);
		}
		public void AddChild(CanvasGroup child) {
			Blenderer.AddChild(child, () => { return child.alpha; });
			ChildCanvasGroups.Add(child);
		}
		public void AddChild(SpriteRenderer child) {
			Blenderer.AddChild(child, () => { return child.color.a; });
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
		public void RemoveChild(CanvasGroup child) {
			Blenderer.RemoveChild(child);
			ChildCanvasGroups.Remove(child);
		}
		public void RemoveChild(SpriteRenderer child) {
			Blenderer.RemoveChild(child);
			ChildSprites.Remove(child);
		}

		//==============================================================================
		// アルファの同時変更
		//==============================================================================
		//親の値から子の値を変更
		public void UpdateByParent() {
			// Children are written type by type in list order; one listed twice is written twice.
			foreach (Graphic child in ChildGraphics) {
				// Color is a struct, so it is copied, its alpha changed and the whole value
				// assigned back; RGB stays as it was, e.g. (1, 0.5, 0, 1) with a blend of 0.25
				// becomes (1, 0.5, 0, 0.25).
				Color color = child.color;
				color.a = Blenderer.GetBlendByParent(child);
				child.color = color;
			}
			foreach (Material child in ChildMaterials) {
				// The lookup finds every material in ChildMaterials, since AddChild sets its
				// entry.
				string property = MaterialProperties[child];
				child.SetFloat(property, Blenderer.GetBlendByParent(child));
			}
			foreach (TextMesh child in ChildTextMeshes) {
				Color color = child.color;
				color.a = Blenderer.GetBlendByParent(child);
				child.color = color;
			}
			foreach (CanvasGroup child in ChildCanvasGroups) {
				// CanvasGroup exposes alpha as a plain float, so no colour copy is needed.
				child.alpha = Blenderer.GetBlendByParent(child);
			}
			foreach (SpriteRenderer child in ChildSprites) {
				Color color = child.color;
				color.a = Blenderer.GetBlendByParent(child);
				child.color = color;
			}
		}
		//子の値を基準に子の値を変更
		public void UpdateByChild() {
			// Same write-back as UpdateByParent, but the value comes from GetBlendByChild.
			foreach (Graphic child in ChildGraphics) {
				Color color = child.color;
				color.a = Blenderer.GetBlendByChild(child);
				child.color = color;
			}
			foreach (Material child in ChildMaterials) {
				string property = MaterialProperties[child];
				child.SetFloat(property, Blenderer.GetBlendByChild(child));
			}
			foreach (TextMesh child in ChildTextMeshes) {
				Color color = child.color;
				color.a = Blenderer.GetBlendByChild(child);
				child.color = color;
			}
			foreach (CanvasGroup child in ChildCanvasGroups) {
				child.alpha = Blenderer.GetBlendByChild(child);
			}
			foreach (SpriteRenderer child in ChildSprites) {
				Color color = child.color;
				color.a = Blenderer.GetBlendByChild(child);
				child.color = color;
			}
		}
	}
}

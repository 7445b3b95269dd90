using UnityEngine.EventSystems;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	/// <summary>
	/// LetterSpacing changes space between characters in a text component.
	/// NOTE: This component will only modify the position of rendered letters,
	/// but can not change the physical size of the rendered area used in
	/// common layout components.
	/// </summary>
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
	public class LetterSpacing : BaseVertexEffect {
		[SerializeField]
		private float m_spacing = 0f;

		protected LetterSpacing() { }

		public float spacing
		{
			get { return m_spacing; }
			set {
				// An unchanged value does not dirty the vertices.
				if (Equals(m_spacing, value)) return;
				m_spacing = value;
				if (graphic != null) graphic.SetVerticesDirty();
			}
		}
		/// <summary>
		/// Assumes four vertices per character in text order, plus one skipped glyph slot per line
		/// break.
		/// </summary>
		public override void ModifyVertices(List<UIVertex> verts) {
			if (!IsActive ()) return;
			
			Text text = GetComponent<Text> ();
			if (text == null) {
				Debug.LogWarning ("LetterSpacing: Missing Text component");
				return;
			}
			
			string[] lines = text.text.Split('\n');
			Vector3 position;
			// The offset scales with font size. Spacing 10 at size 20 gives 2 units per character.
			float letterOffset = spacing * text.fontSize / 100f;
			float alignmentFactor = 0;
			int glyphIdx = 0;
			
			switch (text.alignment) {
				case TextAnchor.LowerLeft:
				case TextAnchor.MiddleLeft:
				case TextAnchor.UpperLeft:
					alignmentFactor = 0f;
					break; // already left aligned
				case TextAnchor.LowerCenter:
				case TextAnchor.MiddleCenter:
				case TextAnchor.UpperCenter:
					alignmentFactor = 0.5f;
					break;
				case TextAnchor.LowerRight:
				case TextAnchor.MiddleRight:
				case TextAnchor.UpperRight:
					alignmentFactor = 1f;
					break;
			}
			
			for (int lineIdx = 0; lineIdx < lines.Length; lineIdx++) {
				string line = lines[lineIdx];
				
				// Letter Spacing is align left. Adjust start offset based on alignment
				float startOffset = (line.Length-1) * letterOffset * alignmentFactor;
				
				for (int characterIdx = 0; characterIdx < line.Length; characterIdx++) {
					int vert0 = glyphIdx*4;
					int vert1 = glyphIdx*4 + 1;
					int vert2 = glyphIdx*4 + 2;
					int vert3 = glyphIdx*4 + 3;
					
					// This occurs when text exceeds the vertex boundary.
					// This skips the iteration, thus not casuing an index out of bounds exception.
					if (vert3 > verts.Count - 1) return;
					
					UIVertex v0 = verts [vert0];
					UIVertex v1 = verts [vert1];
					UIVertex v2 = verts [vert2];
					UIVertex v3 = verts [vert3];
					
					position = Vector3.right * (letterOffset * characterIdx - startOffset);
					
					v0.position += position;
					v1.position += position;
					v2.position += position;
					v3.position += position;
					
					verts [vert0] = v0;
					verts [vert1] = v1;
					verts [vert2] = v2;
					verts [vert3] = v3;
					
					glyphIdx++;
				}
				// Skips the glyph slot of the newline that ended this line.
				glyphIdx++;
			}
		}
	}
}

// Stands in for Anima2D, the 2D skeletal animation plug-in: its sprite mesh asset and the component that draws one.
using UnityEngine;

namespace Anima2D
{
	/// <summary>
	/// A sprite cut into a mesh, loaded as an asset.
	/// </summary>
	public class SpriteMesh : UnityEngine.Object
	{
	}

	/// <summary>
	/// Draws a SpriteMesh in the given sorting order.
	/// </summary>
	public class SpriteMeshInstance : MonoBehaviour
	{
		[SerializeField]
		private SpriteMesh m_SpriteMesh;
		[SerializeField]
		private int m_SortingOrder;

		public SpriteMesh spriteMesh
		{
			get { return m_SpriteMesh; }
			set { m_SpriteMesh = value; }
		}

		public int sortingOrder
		{
			get { return m_SortingOrder; }
			set { m_SortingOrder = value; }
		}
	}
}

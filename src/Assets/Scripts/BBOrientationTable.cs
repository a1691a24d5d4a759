/*
 * Lays out the children of this transform as a grid of cells, using separate bounds and cell sizes
 * for portrait and landscape. On an orientation change each child is interpolated from its grid
 * position in the current layout to its position in the new one. Children are placed in transform
 * order, left to right, then downward row by row.
 */
using UnityEngine;

public class BBOrientationTable : BBOrientationAnimation
{
		public Bounds portraitBounds;
		public Bounds landscapeBounds;
	
		public Vector2 portraitCellSize;
	    public Vector2 landscapeCellSize;
		
		public float sidePadding = 20.0f;
		protected Bounds currentBounds;
		
		protected Bounds startBounds;
		protected Bounds endBounds;
		
		protected Vector2 currentCellSize;
		
		protected Vector2 startCellSize;
		protected Vector2 endCellSize;
		
		/// <summary>
		/// Applies the current orientation's layout at full progress, so children are arranged
		/// while editing.
		/// </summary>
		void OnDrawGizmos ()
		{
				if (BBOrientationController.instance.isLandscape) {
						startBounds = landscapeBounds;
						startCellSize = landscapeCellSize;
						
						endBounds = landscapeBounds;
						endCellSize = landscapeCellSize;
				} else {
						startBounds = portraitBounds;
						startCellSize = portraitCellSize;
						
						endBounds = portraitBounds;
						endCellSize = portraitCellSize;
				}
				
				moveToLerp (1.00f);
				
		}
		
		public override void setupAnimation ()
		{
				
				if (BBOrientationController.instance.isLandscape) {
						currentBounds = landscapeBounds;
						currentCellSize = landscapeCellSize;
						
				} else {
						currentBounds = portraitBounds;
						currentCellSize = portraitCellSize;
				}
		}
		
		/// <summary>
		/// Start values come from currentBounds and currentCellSize, which setupAnimation sets.
		/// </summary>
		public override void orientationWillChange ()
		{
				startBounds = currentBounds;
				startCellSize = currentCellSize;
				
				if (BBOrientationController.instance.isLandscape) {
						endBounds = landscapeBounds;
						endCellSize = landscapeCellSize;
				} else {
						endBounds = portraitBounds;
						endCellSize = portraitCellSize;
				}
		}
		
		public override void moveToLerp (float lerpValue)
		{
				int theIndex = 0;
				foreach (Transform images in transform) {
						Vector3 startPos = positionForIndex (theIndex, startBounds, startCellSize);
						Vector3 endPos = positionForIndex (theIndex, endBounds, endCellSize);
			
						images.localPosition = Vector3.Lerp (startPos, endPos, lerpValue);
				
			
						theIndex++;
				}
		}
	
		/// <summary>
		/// Usable width is the bounds width minus padding on both sides. Bounds 400 wide, padding
		/// 20 and cell 100x80 give 3 per row. Index 4 is then row 1, column 1, placed at x = 100 +
		/// 50 - 200 + 20 = -30 and y = -(80 + 40) = -120.
		/// </summary>
		public Vector3 positionForIndex (int index, Bounds bounds, Vector2 cell)
		{
				Vector3 p = Vector3.zero;
		
				int tableWidth = (int)(bounds.size.x - sidePadding - sidePadding);
				int itemsPerRow = tableWidth / (int)cell.x;
		
				int row = index / itemsPerRow;
				int collum = index - (row * itemsPerRow);
		
				// Measured from the bounds' left edge plus padding, to the cell centre.
				p.x = cell.x * collum + cell.x / 2 - bounds.extents.x + sidePadding;
				p.y = cell.y * row + cell.y / 2;
				// Rows go downward from the origin.
				p.y *= -1;
				p.z = 0f;
		
				return p;
		}
}

namespace FloorplanDesigner
{
	/// <summary>The units a floor plan's real-world sizes are given in.</summary>
	public enum ERealWorldUnits
	{
		eFeet,
		eMeters
	}

	/// <summary>What a new node is needed for: drawing it with the mouse, or dropping it.</summary>
	public enum ENodeRequirement
	{
		eDrawable,
		eDroppable
	}

	/// <summary>
	/// A node's handles, numbered as the diagram numbers them: the corners clockwise from top
	/// left, the sides' middles clockwise from the top, then move and rotate.
	/// </summary>
	public enum EHandleId
	{
		eUnknown = -1,
		eTopLeft,
		eTopRight,
		eBottomRight,
		eBottomLeft,
		eTopCenter,
		eRightCenter,
		eBottomCenter,
		eLeftCenter,
		eMoveHandle,
		eRotateHandle
	}
}

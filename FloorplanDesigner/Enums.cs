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
}

/*
 * Serializable room statuses numbered 0 to 3, with -1 marking the default variant.
 */
using System;   


#region ROOM STATUS	

[Serializable]
public enum GP_RTM_RoomStatus
{
	ROOM_VARIANT_DEFAULT =  -1,
	ROOM_STATUS_INVITING = 0,
	ROOM_STATUS_AUTO_MATCHING = 1,
	ROOM_STATUS_CONNECTING = 2,
	ROOM_STATUS_ACTIVE = 3
}

#endregion

/*
 * Holds the scene's current room: on Awake it reloads the room table and resolves CurrentRoomItem
 * from the name of CurrentParentRoom, or from a fixed default id when none is assigned.
 */
using UnityEngine;
using SaveGameFree;

public class RoomManager : SingletonMonoBehaviour<RoomManager> {
	public GameObject BaseRoom;
	public GameObject LastParentRoom;

	public GameObject CurrentParentRoom;

	public GameObject CurrentSubRoomRect;


	public RoomItem LastRoomItem;
	public RoomItem CurrentRoomItem;

	public override void Awake() {
		InitProcess();
	}

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void InitProcess() {
		RoomItems.InitProcess();

		var currentRoomId = "bg_game01_01";
		if(this.CurrentParentRoom != null) {
			currentRoomId = this.CurrentParentRoom.name;
		}
		this.RefreshCurrentRoomItem(currentRoomId);
	}

	/// <summary>
	/// An unmatched id resolves to the table's first row.
	/// </summary>
	public void RefreshCurrentRoomItem(string roomId) {
		this.CurrentRoomItem = RoomItems.GetRoomItemAtIndex(RoomItems.GetRoomItemIndexFromId(roomId));
	}
}

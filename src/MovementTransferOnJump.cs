using UnityEngine;

//How movement of the platform below is carried over when jumping
public enum MovementTransferOnJump {
	None = 0,
	InitTransfer = 1,
	PermaTransfer = 2,
	PermaLocked = 3
}

using System;
using UnityEngine;

/// <summary>
/// Selects how receiverLookup is read by LookupSendMessage.
/// </summary>
public enum LookupSendMessageReceiverType {
	Name,
	Tag,
	Type,
}

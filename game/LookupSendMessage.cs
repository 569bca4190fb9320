using System;
using UnityEngine;

[Serializable]
public class LookupSendMessage {

	public string receiverLookup;
	public LookupSendMessageReceiverType receiverLookupType;
	public string message;

	#region Functions
	public void SendMessage() {
		SendCustomMessage ( message );
	}

	public void SendMessage( object value ) {
		SendCustomMessage ( message, value );
	}
	
	public void SendMessage( object value, SendMessageOptions options ) {
		SendCustomMessage ( message, value, options );
	}

	public void SendCustomMessage( String messageToSend ) {
		SendCustomMessage ( messageToSend, null );
	}

	public void SendCustomMessage( String messageToSend, object value ) {
		SendCustomMessage ( messageToSend, value, SendMessageOptions.DontRequireReceiver );
	}

	/// <summary>
	/// Name delivers to the first object found with that name, Tag to every active object with the
	/// tag, Type to every loaded object of the resolved type.
	/// </summary>
	public void SendCustomMessage( String messageToSend, object value, SendMessageOptions options ) {
		Component getReceiverComponent = null;
		GameObject getReceiverGameObject = null;
		if ( receiverLookupType == LookupSendMessageReceiverType.Name ) {
			// No receiver with this name means nothing is sent.
			getReceiverGameObject = GameObject.Find ( receiverLookup );
			if ( getReceiverGameObject != null ) {
				getReceiverGameObject.SendMessage ( messageToSend, value, options );
			}
		} else if ( receiverLookupType == LookupSendMessageReceiverType.Tag ) {
			GameObject[] getReceiverList = null;
			getReceiverList = GameObject.FindGameObjectsWithTag ( receiverLookup );
			
			foreach ( GameObject getReceiver in getReceiverList ) {
				getReceiverGameObject = getReceiver;
				getReceiverGameObject.SendMessage ( messageToSend, value, options );
			}
		} else if ( receiverLookupType == LookupSendMessageReceiverType.Type  ) {
			object[] getReceiverList = UnityEngine.Object.FindObjectsOfType(
				BaboonUtils.GetType( receiverLookup ) );
			foreach ( object getReceiver in getReceiverList ) {
				// Components send the message to their own GameObject; plain GameObjects found by
				// type are handled in the else branch.
				getReceiverComponent = getReceiver as Component;
				if ( getReceiverComponent != null ) {
					getReceiverComponent.SendMessage ( messageToSend, value, options );
				} else {
					getReceiverGameObject = getReceiver as GameObject;
					if ( getReceiverGameObject != null ) {
						getReceiverGameObject.SendMessage ( messageToSend, value, options );
					}
				}
			}
		}
	}
	#endregion
}

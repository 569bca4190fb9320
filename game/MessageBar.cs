/*
 * Shows localized messages in a label and steps through named cycles of message indices, each
 * entry on its own timer. A cycle is chosen by name or index, and SetCycle checks it and shows its
 * first entry. NextMessage moves to the next entry. SetMessage fills the placeholder parameters
 * and passes the key and values to the label's ForceLocalize. NextMessage then schedules itself
 * again with Invoke when the entry's timer is positive. currentCycle and currentMessageCycle hold
 * the position, and both are reset to -1 whenever the chosen cycle is invalid.
 */
using UnityEngine;

[System.Serializable]
public class MessageList
{
    public string key;
    public string[] paramList;
}

[System.Serializable]
public class IndexAndTime
{
    /// <summary>
    /// Index into MessageBar.messages. timer is the Invoke delay in seconds before moving on; a
    /// value of zero or less keeps this entry showing.
    /// </summary>
    public int idxMessage;
	public float timer;
}

[System.Serializable]
public class MessageCycle
{
    public string name;
    public IndexAndTime[] indexList;
}


[System.Serializable]
public class MessageBar : MonoBehaviour
{
    public Attributes_Label objText;
    
    public MessageList[] messages;
    
    public MessageCycle[] cycling;
	public int currentCycle = -1;      // the main index...each time we call setCycle it will be reset
	/// <summary>
	/// -1 means the next NextMessage call shows entry 0 of the current cycle.
	/// </summary>
	int currentMessageCycle = -1;      // the main index...each time we call setCycle it will be reset

    private BallManager objBallManager = null;


    public virtual void Start()
    {
        if (null != GameObject.Find("GameManager"))
            objBallManager = GameObject.Find("GameManager").GetComponent<BallManager>();
		
		SetCycle(currentCycle);
    }
    
	public virtual void SetCycle(string cycleName)
	{
		if(0 == cycling.Length || 0 == messages.Length)
			return;
		
		for(int i = 0; i < cycling.Length; i++)
		{
			if(cycleName == cycling[i].name)
			{
				// The first cycle with a matching name wins. If no name matches, the current cycle
				// and position stay as they are.
				SetCycle(i);
				break;
			}
		}
	}
	
	public virtual void SetCycle(int cycleIdx)
	{
		if(0 == cycling.Length || 0 == messages.Length)
        {
			currentCycle = -1;
            currentMessageCycle = -1;
            return;
        }
		
		if(cycleIdx < 0 || cycleIdx >= cycling.Length)
        {
			currentCycle = -1;
            currentMessageCycle = -1;
            return;
        }
		
		if(0 == cycling[cycleIdx].indexList.Length)
        {
			currentCycle = -1;
            currentMessageCycle = -1;
            return;
        }

		currentCycle = cycleIdx;
        currentMessageCycle = -1;
        NextMessage();
	}
	
	public virtual void SetMessage(int idxMessage)
	{
        // Parameters that match a token are replaced with live values, and the others stay null.
        // The level is shown one-based. Board 4 becomes "05", and a high score of 12345 becomes
        // "12,345".
        string[] strArr = new string[messages[idxMessage].paramList.Length];
        for (int idx = 0; idx < messages[idxMessage].paramList.Length; idx++ )
        {
            if ("%[level]" == messages[idxMessage].paramList[idx])
            {
                strArr[idx] = (Globals.GetSelectedLevel() + 1).ToString();
                continue;
            }

            if ("%[board]" == messages[idxMessage].paramList[idx])
            {
                strArr[idx] = (Globals.GetSelectedBoard() + 1).ToString("00");
                continue;
            }

            if ("%[highScore]" == messages[idxMessage].paramList[idx])
            {
                strArr[idx] = Globals.GetBoardHighScore(Globals.GetSelectedLevel(), Globals.GetSelectedBoard()).ToString("#,0");
                continue;
            }
            
            if ("%[lowRounds]" == messages[idxMessage].paramList[idx])
            {
                strArr[idx] = Globals.GetBoardLowBallsUsed(Globals.GetSelectedLevel(), Globals.GetSelectedBoard()).ToString();
                continue;
            }

            if ("%[highRounds]" == messages[idxMessage].paramList[idx])
            {
                strArr[idx] = Globals.GetBoardHighBallsUsed(Globals.GetSelectedLevel(), Globals.GetSelectedBoard()).ToString();
                continue;
            }


        }

	    objText.ForceLocalize(messages[idxMessage].key, strArr);
	}
	
	public virtual void NextMessage()
	{
		// Clears any pending timed call, so calling this from SetCycle never leaves two timers
		// running.
		CancelInvoke("NextMessage");
		
        // Moves forward and wraps around. With three entries, the position goes from -1 to 0, then
        // 1, 2, and back to 0.
        int nextMessageCycle = currentMessageCycle + 1;
        if (nextMessageCycle < 0)
            nextMessageCycle = cycling[currentCycle].indexList.Length - 1;

        if(nextMessageCycle >= cycling[currentCycle].indexList.Length)
            nextMessageCycle = 0;
		
        // Needs currentCycle to be a valid index with a non-empty list; SetCycle makes sure of
        // this before calling here.
        SetMessage(cycling[currentCycle].indexList[nextMessageCycle].idxMessage);
        currentMessageCycle = nextMessageCycle;
			
			// Set up the next message to activate after the current message is set
			
        if (cycling[currentCycle].indexList[nextMessageCycle].timer > 0)
            Invoke("NextMessage", cycling[currentCycle].indexList[nextMessageCycle].timer);
	}
}

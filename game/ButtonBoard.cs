/*
 * Shows one board's menu button: its number, best score, completion percent and round range, and
 * lets a lock flag block selection. Each setter stores its value and then calls SyncComponents,
 * which rebuilds all display and lock state from the fields, so setters can be called in any
 * order. Start runs the same sync once. The board index is also copied into the
 * DoSelectBoardAndLevel command on the select object or, failing that, on its action object.
 */
using UnityEngine;

[System.Serializable]
public class ButtonBoard : MonoBehaviour
{
	public int boardNum;
	public int score;
	public bool locked= false;
	public bool tutorial= false;
	/// <summary>
	/// At or above 100, the number is replaced by the max-percent marker.
	/// </summary>
	float percent= 0;
	/// <summary>
	/// The round range appears only when both bounds are nonzero; otherwise each shows "--".
	/// </summary>
	int roundsLow= 0;
	int roundsHigh= 0;
	//--------------------
	public GameObject objCmdSelect;
	public GameObject objCmdSelectAction;
	public Attributes_Label objTextNumBoard;
	public Attributes_Label objTextScore;
	public Attributes_Label objTextPercent;
	public Attributes_Label objTextRounds;
	public GameObject objLock;
	public GameObject objMaxPercent;
	
	//--------------------
	public virtual void Start() {
		SyncComponents();
	}
	//--------------------
	public virtual void SyncComponents() {
		//----- num
		objTextNumBoard.text= (boardNum+1).ToString("00");
		
		//----- cmd
		DoSelectBoardAndLevel cmdSelect= objCmdSelect.GetComponent(typeof(DoSelectBoardAndLevel)) as DoSelectBoardAndLevel;
		// One of the two objects must carry DoSelectBoardAndLevel, or the assignment below throws.
		if (cmdSelect==null && objCmdSelectAction!=null) {
			cmdSelect= objCmdSelectAction.GetComponent(typeof(DoSelectBoardAndLevel)) as DoSelectBoardAndLevel;
		}
		cmdSelect.boardNum= boardNum;

		//----- text
		if (tutorial==true) {
			objTextScore.ForceLocalize("Label_MenuBoardButtonTutorial");
		}
		else if (score>0) { 
			// A score of 0 leaves the existing text as it was. "#,000" pads to three digits and
			// groups thousands: 7 gives "007", 12345 gives "12,345".
			objTextScore.ForceLocalize("Label_MenuBoardButton", score.ToString("#,000") );
		}

		//----- lock
		Button3D btn3D= objCmdSelect.GetComponent("Button3D") as Button3D;
		if (btn3D==null) {
			objCmdSelect.GetComponent("UIButton");
		}
		// When Button3D is present, its enabled flag is toggled; otherwise the whole action object
		// is shown or hidden. The lock icon follows in either case.
		if (locked==false) {
			if (objLock!=null) objLock.SetActiveRecursively(false);
			if (btn3D!=null) btn3D.enabled= true;
			else if (objCmdSelectAction!=null) objCmdSelectAction.SetActiveRecursively(true);
		}
		else {
			if (objLock!=null) objLock.SetActiveRecursively(true);
			if (btn3D!=null) btn3D.enabled= false;
			else if (objCmdSelectAction!=null) objCmdSelectAction.SetActiveRecursively(false);
		}
		
		//----- rounds
		if (tutorial==false) {
			objTextRounds.gameObject.SetActiveRecursively(true);
			if (roundsLow!=0 && roundsHigh!=0) {
				objTextRounds.ForceLocalize(null, roundsLow.ToString(), roundsHigh.ToString());
			}
			else {
				objTextRounds.ForceLocalize(null, "--", "--");
			}
			
			//----- percent
			if (percent<100) {
				objMaxPercent.SetActiveRecursively(false);
				objTextPercent.gameObject.SetActiveRecursively(true);
				// "#,0" rounds to a whole number: 42.6 gives "43".
				objTextPercent.ForceLocalize(null, percent.ToString("#,0"));
			}
			else {
				objTextPercent.gameObject.SetActiveRecursively(false);
				objMaxPercent.SetActiveRecursively(true);
			}
		}
		else {
			// Tutorial boards hide rounds and percent but still show the max-percent marker once
			// percent reaches 100.
			objMaxPercent.SetActiveRecursively(false);
			objTextPercent.gameObject.SetActiveRecursively(false);
			objTextRounds.gameObject.SetActiveRecursively(false);
			if (percent>=100) {
				objTextPercent.gameObject.SetActiveRecursively(false);
				objMaxPercent.SetActiveRecursively(true);
			}
		}
	}
	//--------------------
	public virtual void SetScore(int val) {
		score= val;
		SyncComponents();
	}
	//--------------------
	public virtual int GetScore() {
		return( score );
	}
	//--------------------
	public virtual void SetBoardNum(int val) {
		boardNum= val;
		SyncComponents();
	}
	//--------------------
	public virtual int GetBoardNum() {
		return( boardNum );
	}
	//--------------------
	public virtual void SetLocked(bool val) {
		locked= val;
		SyncComponents();
	}
	//--------------------
	public virtual bool GetSetLocked() {
		return( locked );
	}
	//--------------------
	public virtual void SetTutorial(bool val) {
		tutorial= val;
		SyncComponents();
	}
	//--------------------
	public virtual bool GetSetTutorial() {
		return( tutorial );
	}
	//--------------------
	public virtual void SetDoLoad(bool doLoad) {
		// Same lookup as in SyncComponents; doLoad is written straight to the command, with no
		// resync.
		DoSelectBoardAndLevel cmdSelect= objCmdSelect.GetComponent(typeof(DoSelectBoardAndLevel)) as DoSelectBoardAndLevel;
		if (cmdSelect==null && objCmdSelectAction!=null) {
			cmdSelect= objCmdSelectAction.GetComponent(typeof(DoSelectBoardAndLevel)) as DoSelectBoardAndLevel;
		}
		cmdSelect.doLoad= doLoad;
	}
	//--------------------
	public virtual void SetRounds(int valLow, int valHigh) {
		roundsLow= valLow;
		roundsHigh= valHigh;
		SyncComponents();
	}
	//--------------------
	public virtual void SetPercent(float val) {
		percent= val;
		SyncComponents();
	}
	//--------------------
	public virtual void Main() {
	}
}

/*
 * Battle action whose execution for a given block type does nothing.
 */
using UnityEngine;

public class DKTalentAction : DKBBaseAction {

	public DKTalentAction() { }

	public override void DoExecute(BLOCK_TYPE bt) {
		
	}
}

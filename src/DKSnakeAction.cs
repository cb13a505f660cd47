/*
 * Battle action whose execution simply defers to the base action.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DKSnakeAction : DKBBaseAction {
	public GameObject snakePrefab;

	public DKSnakeAction() { }

    public override void DoExecute() {
        base.DoExecute();
    }
}

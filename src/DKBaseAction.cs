/*
 * Shared base for the DK Behavior Designer action tasks; its Start and Update bodies are empty.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

public class DKBaseAction:Action
{
    void Start()
    {
        
    }
	
	void Update()
    {
	
	}


    
    
}

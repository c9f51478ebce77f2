/*
 * Adds a static instance to UICamera, set just before the base class Awake runs.
 */
using UnityEngine;

public class UICamera1 : UICamera {

	public static UICamera1 instance;
	protected override void Awake ()
	{
        instance = this;
		base.Awake ();
	}   

}

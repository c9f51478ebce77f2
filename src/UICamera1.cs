using UnityEngine;

public class UICamera1 : CCamera {

	public static UICamera1 instance;
	protected override void Awake ()
	{
        instance = this;
		base.Awake ();
	}   

}

/*
 * Shows a welcome code or, once claimed, an explanation instead: Setup switches label visibility
 * on the claimed flag and sets the code text, while OK and Cancel both just close.
 */
using UnityEngine;
using Zenmetor.Localization;

public class DialogWelcomeCode : UIDialog {
	public UILabel textLabel1;
	public UILabel textLabel2;
	public UILabel codeLabel;
	public UILabel explanationLabel;
	
	public void Setup( string code, bool claimed ){
		if( textLabel1 != null ) textLabel1.enabled = !claimed;
		if( textLabel2 != null ) textLabel2.enabled = !claimed;
		if( codeLabel != null ) {
			codeLabel.enabled = !claimed;
			codeLabel.text = code;
		}
		if( explanationLabel != null ) explanationLabel.enabled = claimed;
	}
	
	public void OnOK(){
		Close();
	}
	
	public void OnCancel(){
		Close();
	}
	
}

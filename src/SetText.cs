/*
 * Sets the French or English message on a Text on the same object, once at start, based on the
 * last culture used.
 */
using Assets.Scripts.Business;
using Assets.Scripts.Components;
using UnityEngine;
using UnityEngine.UI;

public class SetText : MonoBehaviour {
    public string frenchMessage;
    public string englishMessage;


    // Use this for initialization
    void Start () {
        var t = GetComponent<Text>();
        // Only the exact "fr-FR" selects French; any other culture shows English.
        if (RenvetecBusiness.Instance.Configuration.LastCultureUsed == "fr-FR")
        {
            t.text = frenchMessage;
        }
        else
        {
            t.text = englishMessage;
        }

    }
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Wraps one in-app product by its position in PluginScript.Instance.listInApp; each property reads
 * that entry again on every access, and both purchase calls pass its identifier to the plugin.
 */
using UnityEngine;
using System;

[Serializable]
public class InAppRef {

	public int index;

	public PluginProps.InApp prop {
		// No copy is kept, so index must be within the list bounds whenever any member is used.
		get{ return PluginScript.Instance.listInApp [index]; }
	}

	public string id {
		get{
			return prop.identifier;
		}
	}

	public string description {
		get{ return prop.description.str; }
	}

	public string title {
		get{ return prop.title.str; }
	}

	public void showBuyFeature(string developerPayload){
		PluginScript.Instance.showBuyFeature (id, title, description, developerPayload);
	}

	public void BuyFeature(string developerPayload){
		PluginScript.Instance.BuyFeature (id, developerPayload);
	}

	public bool paid {
		get{ return prop.paid; }
	}
}

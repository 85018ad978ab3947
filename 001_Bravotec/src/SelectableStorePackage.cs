/*
 * Forwards a click to StoreWindowRef with this package's name, so the window shows its details.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectableStorePackage : MonoBehaviour {

	public string PackageName;
	public Image PackageImageRef;
	public StoreWindow StoreWindowRef;
	
	public void OnClicked()
	{
		StoreWindowRef.DisplayPackageInfo(this.PackageName);
	}
}

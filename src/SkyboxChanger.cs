using UnityEngine;

public class SkyboxChanger : MonoBehaviour 
{
    /// <summary>
    /// Dropdown option N selects Skyboxes[N], so there must be a material for every option.
    /// </summary>
    public Material[] Skyboxes;
    private UnityEngine.UI.Dropdown _dropdown;


	public void Awake()
	{
		_dropdown = GetComponent<UnityEngine.UI.Dropdown>();
	}
    //Sets the RenderSettings.Skybox to the item currently selected in the dropdown.
    public void ChangeSkybox()
    {
        RenderSettings.skybox = Skyboxes[_dropdown.value];
    }
}

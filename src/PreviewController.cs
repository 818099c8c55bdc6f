/*
 * Shows a display-only copy of the player's current gun. UpdatePreviewGun destroys the previous
 * copy, instantiates the gun chosen by usingGun, removes its MonoBehaviours and puts it on layer
 * 8. Instance finds the object named Preview on first use and caches it.
 */
using UnityEngine;

public class PreviewController : MonoBehaviour {

    // singleton
    static PreviewController _instance;
    public static PreviewController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.Find("Preview").GetComponent<PreviewController>();
            }
            return _instance;
        }
    }
    // instence
    public GameObject previewGun;

    public Transform previewGunRoot;
    
    public void UpdatePreviewGun()
    {
        if (previewGun != null)
        {
            Destroy(previewGun);
        }
        // usingGun is one-based: 1 selects guns[0].
        previewGun = Instantiate(GameLevelController.Instance.playerControl.guns[GameData.Instance.usingGun-1]);
        previewGun.transform.AttachTo(previewGunRoot, true);
        var allComponentsToRemove =  previewGun.GetComponents<MonoBehaviour>();
        foreach (var items in allComponentsToRemove)
        {
            Destroy(items);
        }       
        UtilTools.SetLayer(previewGun,8);
        previewGun.gameObject.SetActive(true);
    }
}

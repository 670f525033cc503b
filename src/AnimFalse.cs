/*
 * Exposes parameterless public methods that deactivate this object or forward a call to the
 * PassCrack or CutScene singleton.
 */
using UnityEngine;

public class AnimFalse : MonoBehaviour
{
    public void SetThisFalse()
    {
       gameObject.SetActive(false);
    }

    public void Level3()
    {
        PassCrack.Instance.OnAnimaStop();
    }

    public void CutSceneFunc()
    {
        CutScene.Instance.SetSoldier();
    }
}

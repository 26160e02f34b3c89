/*
 * Acts as a scene-wide hub that passes int and string values to receivers registered under integer
 * keys. Keys are a VALUE_CHANGE_CATEGORY base plus a sub key, so PVP with sub key 3 is 6003. First
 * access to Instance finds the scene object and runs Init, which builds the registry and starts
 * the cheat detectors. The Handle methods and the cheat callback all freeze time, stop local
 * saving and stretch a full-screen prefab over the IdleGameUI canvas.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;

/// <summary>
/// Categories are spaced 1000 apart so that sub keys below 1000 never collide. PVP_INGAME has the
/// same value as ATTACK, so the two share keys.
/// </summary>
public enum VALUE_CHANGE_CATEGORY { FIRST = 0, DEF = 1000, STAGE = 2000, PLAYER = 3000, ATTACK = 4000, PVP_INGAME = ATTACK, MIDFIELD = 5000, PVP = 6000, DUNGOEN = 7000, LAST = 9999 }

public class BTValueChangeDetector : MonoBehaviour 
{
    private static BTValueChangeDetector _vcd;
    /// <summary>
    /// Init runs on the first access and again whenever the cached reference reads as null to
    /// Unity, which also rebuilds the registry and drops earlier registrations.
    /// </summary>
    public static BTValueChangeDetector Instance
    {
        get
        {
            if (!_vcd)
            {
                _vcd = FindObjectOfType(typeof(BTValueChangeDetector)) as BTValueChangeDetector;
                if (!_vcd)
                {
                    Debug.LogError("There needs to be one active BTValueChangeDetector script on a GameObject in your scene.");
                }
                _vcd.Init();
            }
            return _vcd;
        }
    }

    /// <summary>
    /// Maps each combined key to its receivers in the order they registered.
    /// </summary>
    private Dictionary<int, List<BTValueReciever>> m_registedObjects;

    void Init()
    {
        m_registedObjects = new Dictionary<int, List<BTValueReciever>>();

        // anti cheating setting
        InjectionDetector.StartDetection(OnCheetingDetected);
        // All three detectors report to the same handler, so every kind of detection gets the same
        // freeze-and-overlay response.
        SpeedHackDetector.StartDetection(OnCheetingDetected);
        ObscuredCheatingDetector.StartDetection(OnCheetingDetected);
    }

    private void OnCheetingDetected()
    {
        // A timeScale of 0 stops time-scaled updates, which freezes gameplay behind the overlay.
        Time.timeScale = 0f;

        // stop saving local data
        BTLocalUser.Instance.DisableSaveData();

        GameObject goCanvas = GameObject.Find("IdleGameUI");
        GameObject goCheatingDetector = Instantiate(Resources.Load("UI/Common/CheatingDetector")) as GameObject;
        // SetParent keeps the world transform by default, which can change the local scale, so the
        // scale is reset to 1 and the anchors and offsets are stretched to fill the canvas.
        goCheatingDetector.transform.SetParent(goCanvas.transform);
        goCheatingDetector.transform.localScale = new Vector3(1f, 1f, 1f);

        Image imgPower = goCheatingDetector.GetComponent<Image>();
        imgPower.rectTransform.anchorMin = new Vector2(0f, 0f);
        imgPower.rectTransform.anchorMax = new Vector2(1f, 1f);
        imgPower.rectTransform.offsetMin = new Vector2(0f, 0f);
        imgPower.rectTransform.offsetMax = new Vector2(0f, 0f);
    }

    public void HandleServerRepair()
    {
        Time.timeScale = 0f;

        // stop saving local data
        BTLocalUser.Instance.DisableSaveData();

        GameObject goCanvas = GameObject.Find("IdleGameUI");
        GameObject goRepair = Instantiate(Resources.Load("UI/Common/ServerRepair")) as GameObject;
        goRepair.transform.SetParent(goCanvas.transform);
        goRepair.transform.localScale = new Vector3(1f, 1f, 1f);

        Image imgPower = goRepair.GetComponent<Image>();
        imgPower.rectTransform.anchorMin = new Vector2(0f, 0f);
        imgPower.rectTransform.anchorMax = new Vector2(1f, 1f);
        imgPower.rectTransform.offsetMin = new Vector2(0f, 0f);
        imgPower.rectTransform.offsetMax = new Vector2(0f, 0f);
    }

    public void HandleDetectAbusing()
    {
        Time.timeScale = 0f;

        // stop saving local data
        BTLocalUser.Instance.DisableSaveData();

        GameObject goCanvas = GameObject.Find("IdleGameUI");
        GameObject goDetectAbusing = Instantiate(Resources.Load("UI/Common/DetectAbusing")) as GameObject;
        goDetectAbusing.transform.SetParent(goCanvas.transform);
        goDetectAbusing.transform.localScale = new Vector3(1f, 1f, 1f);

        Image imgPower = goDetectAbusing.GetComponent<Image>();
        imgPower.rectTransform.anchorMin = new Vector2(0f, 0f);
        imgPower.rectTransform.anchorMax = new Vector2(1f, 1f);
        imgPower.rectTransform.offsetMin = new Vector2(0f, 0f);
        imgPower.rectTransform.offsetMax = new Vector2(0f, 0f);
    }

    public void HandleVersionUpdate()
    {
        Time.timeScale = 0f;

        // stop saving local data
        BTLocalUser.Instance.DisableSaveData();

        GameObject goCanvas = GameObject.Find("IdleGameUI");
        GameObject goVersionUpdate = Instantiate(Resources.Load("UI/Common/VersionUpdate")) as GameObject;
        goVersionUpdate.transform.SetParent(goCanvas.transform);
        goVersionUpdate.transform.localScale = new Vector3(1f, 1f, 1f);

        Image imgPower = goVersionUpdate.GetComponent<Image>();
        imgPower.rectTransform.anchorMin = new Vector2(0f, 0f);
        imgPower.rectTransform.anchorMax = new Vector2(1f, 1f);
        imgPower.rectTransform.offsetMin = new Vector2(0f, 0f);
        imgPower.rectTransform.offsetMax = new Vector2(0f, 0f);
    }




    /// <summary>
    /// Adding the same receiver twice puts it in the list twice, so it gets notified twice.
    /// </summary>
    public void Regist(int key, BTValueReciever reciever)
    {
        if (!m_registedObjects.ContainsKey(key))
        {
            List<BTValueReciever> list = new List<BTValueReciever>();
            m_registedObjects.Add(key, list);
        }

        List<BTValueReciever> targetList = m_registedObjects[key];
        targetList.Add(reciever);
    }
    /// <summary>
    /// List.Remove takes out only the first matching entry, and an emptied list stays in the
    /// dictionary.
    /// </summary>
    public void UnRegist(int key, BTValueReciever reciever)
    {
        if (m_registedObjects.ContainsKey(key))
        {
            List<BTValueReciever> targetList = m_registedObjects[key];
            targetList.Remove(reciever); 
        }
    }

    /// <summary>
    /// An unknown key is ignored. Inactive or disabled receivers are skipped but stay registered,
    /// so they get later values once they are active again.
    /// </summary>
    public void Detect_Value_Int(int key, int value)
    {
        if (!m_registedObjects.ContainsKey(key))
        {
            return;
        }
        List<BTValueReciever> targetList = m_registedObjects[key];

        for (int i = 0; i < targetList.Count; i++)
        {
            BTValueReciever rec = targetList[i];
            if (rec.isActiveAndEnabled)
            {
                rec.Notify(value);
            }
        }
    }

    /// <summary>
    /// Works the same way as Detect_Value_Int but calls NotifyString.
    /// </summary>
    public void Detect_Value_String(int key, string value)
    {
        if (!m_registedObjects.ContainsKey(key))
        {
            return;
        }
        List<BTValueReciever> targetList = m_registedObjects[key];

        for (int i = 0; i < targetList.Count; i++)
        {
            BTValueReciever rec = targetList[i];
            if (rec.isActiveAndEnabled)
            {
                rec.NotifyString(value);
            }
        }

    }

}

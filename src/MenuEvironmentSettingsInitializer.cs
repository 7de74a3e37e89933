/*
 * For each object tagged GlobalSettings, one character of the holder object's name is overwritten:
 * the position is that SettingsData's creation index and the character is the first character of
 * its data string. Any exception, such as an index past the name's end, empty data or a missing
 * component, lands in the catch and stops the remaining updates.
 */
using System.Text;
using UnityEngine;

public class MenuEvironmentSettingsInitializer : MonoBehaviour
{
  [SerializeField]
  private GameObject mSettingsHolder;

  void Start()
  {
    try
    {
      GameObject[] settingsObjects = GameObject.FindGameObjectsWithTag("GlobalSettings");
      foreach (GameObject item in settingsObjects)
      {
      SettingsData settingsData = item.GetComponent<SettingsData>();
      StringBuilder nameBuilder = new StringBuilder(mSettingsHolder.name);
      nameBuilder[settingsData.GetInstance()] = settingsData.GetData()[0];
      mSettingsHolder.name = nameBuilder.ToString();
      }
    }
    catch
    {
    }
  }
}

public class SettingsData : MonoBehaviour
{
  private static int sInstance;

  [SerializeField]
  private string data;

  private int mInstance;

  void Awake()
  {
    // The shared counter numbers components in Awake order, so the first gets 0, the next 1, and
    // so on.
    mInstance = sInstance; sInstance++;
    DontDestroyOnLoad(gameObject);
  }

  public string GetData()
  {
    return data;
  }

  public int GetInstance()
  {
    return mInstance;
  }
}

/*
 * On Awake, renames mObject to the first four characters of its current name followed by four
 * characters from a native call or a random number.
 */
using UnityEngine;

public class TailAdd : MonoBehaviour
{
    [SerializeField]
    private GameObject mObject;

    private void Awake()
    {
        // Any failure, such as a name shorter than four characters, leaves the name unchanged,
        // because the new name is assigned only at the end.
        try
        {
            string funcG = FenneRoNative.GetFuncG();
            // A result that is not exactly four characters long is replaced by a random integer
            // between 0x3e8 and 0x270f, written as text.
            if (funcG.Length != 4)
            {
                funcG = MyMath.GetRandomInt(0x3e8, 0x270f).ToString();
            }
            string str2 = this.mObject.name;
            string str3 = string.Empty;
            for (int i = 0; i < 4; i++)
            {
                str3 = str3 + str2[i];
            }
            for (int j = 0; j < 4; j++)
            {
                str3 = str3 + funcG[j];
            }
            this.mObject.name = str3;
        }
        catch
        {
        }
    }
}

// Stand-in of the iTween tweening script, not iTween itself: ScaleTo sets the scale at once instead of tweening it.
using System.Collections;
using UnityEngine;

public class iTween
{
    public enum EaseType { easeOutBounce }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        target.transform.localScale = new Vector3((float)args["x"], (float)args["y"], target.transform.localScale.z);
    }
}

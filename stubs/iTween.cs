// Stand-in for iTween, the tweening library: Hash and ScaleFrom only. The scale goes from the given value back to
// the object's own, evenly over "time", then "oncomplete" is sent to "oncompletetarget".
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear
    }

    Hashtable args;
    Vector3 from;
    Vector3 to;
    float elapsed;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.to = target.transform.localScale;
        tween.from = target.transform.localScale = (Vector3)args["scale"];
    }

    void Update()
    {
        float time = (float)args["time"];
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(from, to, time > 0 ? elapsed / time : 1);
        if (elapsed >= time)
        {
            Destroy(this);
            ((GameObject)args["oncompletetarget"]).SendMessage((string)args["oncomplete"]);
        }
    }
}

// Small working replacement of the iTween tween library, written for this project: only MoveBy, the
// one call the game makes. It is not iTween's code.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

    private Vector3 amount;
    private float time;
    private float elapsed;

    // Moves the target by "x", "y" and "z" (absent: 0) over "time" seconds of game time, then
    // removes itself; destroying the component stops the move.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.amount = new Vector3(Read(args, "x"), Read(args, "y"), Read(args, "z"));
        tween.time = Read(args, "time");
    }

    static float Read(Hashtable args, string key)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key]) : 0f;
    }

    void Update()
    {
        float step = Math.Min(Time.deltaTime, time - elapsed);
        elapsed += step;
        transform.position += time > 0f ? amount * (step / time) : amount;
        if (elapsed >= time) Destroy(this);
    }
}

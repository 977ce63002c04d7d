/*
 * Calls Loader.LoaderCallBack once, in this object's first Update in the loading scene, and never
 * again.
 */
using UnityEngine;

public class Loader_CallBack : MonoBehaviour
{
    private bool firstUpdate = true;

    private void Update()
    {
        if (firstUpdate)
        {
            Loader.LoaderCallBack();
            firstUpdate = false;
        }
    }

}

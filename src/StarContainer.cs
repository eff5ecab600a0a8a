/*
 * Activates the first count star objects and hides the others.
 */
using UnityEngine;

public class StarContainer : MonoBehaviour {

    public GameObject[] Stars;

    public void Show(int count)
    {
        for(int i=0;i<Stars.Length;i++)
        {
            Stars[i].SetActive(i<count);
        }
    }
}

/*
 * Component whose Start and Update have empty bodies.
 */
using UnityEngine;

namespace GameGUI.Dev
{
    public class TextFPS : MonoBehaviour
    {
        void Start()
        {

        }

        void Update()
        {
			
        }


    }
}

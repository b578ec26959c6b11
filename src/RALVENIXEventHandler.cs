/*
 * An empty MonoBehaviour; attaching it to a GameObject adds no behaviour.
 */
using UnityEngine;
using UnityEngine.Events;
using Prime31;
using UnityEngine.SceneManagement;


public class RALVENIXEventHandler : MonoBehaviour
{
   
   
}

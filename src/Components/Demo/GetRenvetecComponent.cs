/*
 * Holds a reference to an update button. Its Start coroutine yields break at once, so it does no
 * setup.
 */
using System.Collections;
using Assets.Scripts.Business;
using UnityEngine;
using UnityEngine.UI;
using Renvetec;

namespace Assets.Scripts.Components.Demo
{
  public class GetRenvetecComponent : MonoBehaviour
  {
    public Button UpdateButton;

    // Use this for initialization
    IEnumerator Start ()
    {
      yield break;
    }
  }
}

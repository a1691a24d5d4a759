/*
 * Component whose Start and Update are empty; it has no behaviour.
 */
using UnityEngine;

public class BBOrientationImageRotator : MonoBehaviour {

  void Start () {
  
  }
  
  void Update () {
  
  }
}

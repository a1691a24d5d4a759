/*
 * Component whose Start and Update are empty; it has no behaviour.
 */
using UnityEngine;

public class BBOrientationLandscapeSizer : MonoBehaviour {
  
  void Start () {
  
  }
  
  void Update () {
  
  }
}

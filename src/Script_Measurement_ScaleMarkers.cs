/*
 * Builds the visible scale at startup by cloning two template objects placed at the bottom marker.
 * The number template is copied five times, 20% of the scale height apart, labelled 10 to 50. The
 * tick template is copied ten times, 10% apart. Every clone is parented under its template and its
 * scale reset to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Script_Measurement_ScaleMarkers : MonoBehaviour
{
  // Set this manually in unity editor
  // This is measured from the scale lines game object. From top to bottom
  [SerializeField]
  public Transform topPos;
  [SerializeField]
  public Transform botPos;

  [SerializeField]
  public GameObject ScaleNumbers;

  [SerializeField]
  public GameObject ScaleMarkers;

  private float _maxHeightDistance;

  // Use this for initialization
  private void Start ()
  {
    _maxHeightDistance = topPos.position.y - botPos.position.y;

    CreateNumbers(ScaleNumbers);
    CreateMarkers(ScaleMarkers);
  }

  #region Create Item Helpers
  private void CreateNumbers(GameObject baseMarker)
  {
    // Each step is a fifth of the height, which matches 10 units on a 0–50 scale, so the fifth
    // label lands at the top marker.
    Vector3 v3Offset = new Vector3(0, _maxHeightDistance * 0.2f, 0);

    List<Transform> tempMarkerList = new List<Transform>();

    for (int i = 1; i <= 5; i++)
    {
      GameObject markerObject = Instantiate(baseMarker, baseMarker.transform.position + (v3Offset * i), Quaternion.identity);

      tempMarkerList.Add(markerObject.transform);

      Text text = markerObject.GetComponent(typeof(Text)) as Text;


      int tempNumber = i * 10;
      // The GameObject name and the label both show the value.
      markerObject.name = "" + tempNumber;
      text.text = "" + tempNumber;


    }

    setupObjects(tempMarkerList, baseMarker.transform, true);
  }

  private void CreateMarkers(GameObject aObject)
  {
    // Ten steps of 10% give one tick every 5 units, the last at the top.
    Vector3 v3Offset = new Vector3(0, _maxHeightDistance * 0.1f, 0);

    List<Transform> tempMarkerList = new List<Transform>();

    for (int i = 1; i <= 10; i++)
    {
      GameObject markerObject = Instantiate(aObject, aObject.transform.position + (v3Offset * i), Quaternion.identity);

      tempMarkerList.Add(markerObject.transform);
    }

    setupObjects(tempMarkerList, aObject.transform, false);
  }

  private void setupObjects(List<Transform> listOfObjects, Transform parentObject, bool isNumbers)
  {
    foreach (var marker in listOfObjects)
    {
      // Parenting keeps each clone's world position, so the offsets above still hold.
      marker.SetParent(parentObject);

      if (!isNumbers)
      {
        // Only ticks get zero horizontal offsets, so their left and right edges sit on their
        // anchors.
        RectTransform rectTrans = marker.GetComponent<RectTransform>();
        Vector3 temp = rectTrans.offsetMin;
        temp.x = 0;
        rectTrans.offsetMin = temp;

        temp = rectTrans.offsetMax;
        temp.x = 0;
        rectTrans.offsetMax = temp;
      }

      // Scale is forced back to 1 after parenting.
      marker.localScale = new Vector3(1, 1, 1);

    }
  }

#endregion
}

/*
 * Eases the camera each frame back to the local position it had at Start; Kick shifts it along x,
 * and that easing undoes the shift.
 */
using UnityEngine;

public class CamEffects : MonoBehaviour
{
    private Vector3 _restPosition;

    private void Start()
    {
        _restPosition = transform.localPosition;
    }

    private void Update()
    {
        transform.localPosition = Vector3.Lerp(transform.localPosition, _restPosition, 10 * Time.deltaTime);
    }

    public void Kick(float amount)
    {
        transform.localPosition += Vector3.right * amount;
    }
}

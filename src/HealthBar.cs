/*
 * Turns a bar toward the follow camera every frame and sets its x scale from the health fraction
 * carried by damage events.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{

    [SerializeField] private Transform Bar;

    private void Update(){
        transform.LookAt(Camera_Ref.Follow_Camera.transform.position);
    }

    private void UpdateHealthBar(float percent)
    {
        // Values below 0 or above 1 are clamped, so the bar's width stays between empty and full.
        percent = Mathf.Clamp(percent, 0f, 1f);
        Bar.localScale = new Vector3(percent, 1f, 1f);
    }

    public void OnDamageTaken(object sender, ColliderHealth.EventArgs_OnDamageTaken e)
    {
        UpdateHealthBar(e.healthPercent);
    }
}

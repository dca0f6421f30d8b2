/*
 * Unity component implementing ICarCloud: Show does nothing, Hide deactivates its GameObject.
 */
using UnityEngine;

public class CarCloud : MonoBehaviour, ICarCloud {
    public CarCloud() {}

    public void Show() {}

    public void Hide() {
        gameObject.SetActive(false);
    }
}

/*
 * A single toast object that hides itself on Awake and shows a message for three seconds whenever
 * ShowToast is called.
 */
using UnityEngine;
using UnityEngine.UI;
public class ToastManager : MonoBehaviour
{
    public static ToastManager Instance;
    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    public void ShowToast(string textStr)
    {
        gameObject.SetActive(true);
        gameObject.GetComponentInChildren<Text>().text = textStr;
        // Cancelling first means a repeated toast restarts the full three seconds.
        CancelInvoke("HideToast");
        Invoke("HideToast", 3f);
    }

    void HideToast()
    {
        gameObject.SetActive(false);
    }

}

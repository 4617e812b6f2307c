/*
 * Waits for the consent flow to finish, then loads the Play scene asynchronously.
 */
using UnityEngine;

public class LoadingHandler : MonoBehaviour
{
	void Awake()
	{
        BMConsent.Begin(() =>
        {
            Application.LoadLevelAsync("Play");
        });
    }
}

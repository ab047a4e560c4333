/*
 * Only stores references to a CowController and an ExplodeCow; it has no behaviour of its own.
 */
using System;
using UnityEngine;

[System.Serializable]
public class PlayerCowHolder : MonoBehaviour
{
    public CowController cowController;
    public ExplodeCow explodeCow;
}

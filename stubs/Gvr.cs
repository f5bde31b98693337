// Stand-in for the Cardboard VR SDK (a device): the host sets the gaze point and raises the
// viewer's trigger and back button.
using System;
using UnityEngine;

public class GvrViewer
{
    public static GvrViewer Instance = new GvrViewer();
    public bool VRModeEnabled;
    public Action OnTrigger, OnBackButton;
}

public static class GvrReticle { public static Vector3 IntersectionPosition; }

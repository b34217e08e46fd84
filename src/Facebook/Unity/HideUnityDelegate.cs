/*
 * Callback delegate that takes a flag saying whether the Unity view is shown.
 */
using System;

namespace Facebook.Unity
{
    public delegate void HideUnityDelegate(Boolean isUnityShown);
}

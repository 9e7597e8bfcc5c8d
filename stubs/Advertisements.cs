// Stand-in for the Unity Ads service (UnityEngine.Advertisements): nothing is fetched or shown; it is
// ready once initialized, and Show prints a line.
using System;

namespace UnityEngine.Advertisements
{
  public static class Advertisement
  {
    public static bool isInitialized { get; internal set; }

    public static void Initialize(string gameId) => isInitialized = true;
    public static bool IsReady(string placementId) => isInitialized;
    public static void Show(string placementId) => Console.WriteLine("[ad] shown" + (placementId == null ? "" : " " + placementId));
  }
}

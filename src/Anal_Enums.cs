/// <summary>
/// Enums listing level-abandon destinations and ad-free video sources, as lowercase labels.
/// </summary>
public enum AbandonType { level_select, home, replay, garage }
public enum AdFreeVideoSource { endscreen_adfree_video, interimscreen_adfree_video, free_drive_adfree_video }

using UnityEngine;
using Cinemachine;

/// <summary>
/// An add-on module for Cinemachine Virtual Camera that locks the camera's position
/// </summary>
[AddComponentMenu("")] // Hide in menu
[SaveDuringPlay]
public class CameraLock : CinemachineExtension
{
    /// <summary>Lock the camera's X position to this value</summary>
    [Tooltip("Lock the camera's X position to this value")]
    public bool fixX = false;
    /// <summary>
    /// Read only while fixX is set.
    /// </summary>
    public float m_XPosition = 0f;
    /// <summary>Lock the camera's Y position to this value</summary>
    [Tooltip("Lock the camera's Y position to this value")]
    public bool fixY = false;
    /// <summary>
    /// Read only while fixY is set.
    /// </summary>
    public float m_YPosition = 0f;

    /// <summary>
    /// Overwrites X and/or Y of the raw position once the Body stage has run; each axis is locked
    /// on its own flag.
    /// </summary>
    protected override void PostPipelineStageCallback(
        CinemachineVirtualCameraBase vcam,
        CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        // Position is locked down at the Body stage
        if (stage == CinemachineCore.Stage.Body && fixX)
        {
            var pos = state.RawPosition;
            pos.x = m_XPosition;
            state.RawPosition = pos;
        }
        if (stage == CinemachineCore.Stage.Body && fixY)
        {
            var pos = state.RawPosition;
            pos.y = m_YPosition;
            state.RawPosition = pos;
        }
    }
}

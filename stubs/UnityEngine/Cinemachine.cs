// Stand-in for Cinemachine: a virtual camera that follows its target at the Body stage and hands the
// resulting CameraState to the extensions on its GameObject. No rendering, no confining shape.
using System;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    public class SaveDuringPlayAttribute : Attribute { }

    public static class CinemachineCore
    {
        public enum Stage { Body }
    }

    public struct CameraState { public Vector3 RawPosition; }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        public Transform Follow;
        public CameraState State { get; private set; }

        void Update()
        {
            CameraState state = new CameraState { RawPosition = Follow.position };
            foreach (CinemachineExtension extension in gameObject.components.OfType<CinemachineExtension>())
            {
                extension.InvokePostPipelineStageCallback(this, CinemachineCore.Stage.Body, ref state, Time.deltaTime);
            }
            State = state;
        }
    }
    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase { }

    public abstract class CinemachineExtension : MonoBehaviour
    {
        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);
        public void InvokePostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            PostPipelineStageCallback(vcam, stage, ref state, deltaTime);
        }
    }

    public class CinemachineConfiner2D : MonoBehaviour
    {
        public int cacheInvalidations { get; private set; }
        public void InvalidateCache() { cacheInvalidations++; }
    }
}

// Stand-in for the Unity engine, not Unity itself: an Animator with no clips or state machine. It
// keeps the parameters and layer weights set, a current state that the host sets with Play, the
// bones that the scene registers, and the IK goals, which start each frame at their bones.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum HumanBodyBones { Hips, LeftFoot, RightFoot, LeftHand, RightHand }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public struct AnimatorStateInfo
    {
        internal string state;
        public bool IsName(string name) => name == state;
        public float length => 1f;
        public float normalizedTime => 0f;
    }

    /// <summary>The stand-in has no transitions, so no transition name matches.</summary>
    public struct AnimatorTransitionInfo
    {
        public bool IsName(string name) => false;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<string, float> dampVelocity = new Dictionary<string, float>();
        readonly float[] layerWeights = { 1, 0, 0, 0, 0, 0, 0 };
        readonly Dictionary<HumanBodyBones, Transform> bones = new Dictionary<HumanBodyBones, Transform>();
        readonly Dictionary<AvatarIKGoal, Vector3> ikPositions = new Dictionary<AvatarIKGoal, Vector3>();
        readonly Dictionary<AvatarIKGoal, Quaternion> ikRotations = new Dictionary<AvatarIKGoal, Quaternion>();
        readonly Dictionary<AvatarIKGoal, float> ikPositionWeights = new Dictionary<AvatarIKGoal, float>();
        readonly Dictionary<AvatarIKGoal, float> ikRotationWeights = new Dictionary<AvatarIKGoal, float>();
        string state = "";

        public Vector3 bodyPosition;

        /// <summary>Every parameter set so far, in the order first set.</summary>
        public IReadOnlyDictionary<string, object> Parameters => parameters;
        public int layerCount => layerWeights.Length;

        /// <summary>The current state on layer 0 is now stateName.</summary>
        public void Play(string stateName) => state = stateName;

        public void RegisterBone(HumanBodyBones bone, Transform transform) => bones[bone] = transform;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { state = state };
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) => new AnimatorTransitionInfo();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object v) && v is float f ? f : 0f;

        /// <summary>Moves the float toward value, damped over dampTime seconds.</summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime)
        {
            dampVelocity.TryGetValue(name, out float velocity);
            parameters[name] = Mathf.SmoothDamp(GetFloat(name), value, ref velocity, dampTime, deltaTime);
            dampVelocity[name] = velocity;
        }

        public float GetLayerWeight(int layerIndex) => layerWeights[layerIndex];
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;

        public Transform GetBoneTransform(HumanBodyBones bone) => bones.TryGetValue(bone, out Transform t) ? t : null;

        public Vector3 GetIKPosition(AvatarIKGoal goal) => ikPositions.TryGetValue(goal, out Vector3 p) ? p : transform.position;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) => ikPositions[goal] = position;
        public Quaternion GetIKRotation(AvatarIKGoal goal) => ikRotations.TryGetValue(goal, out Quaternion r) ? r : transform.rotation;
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) => ikRotations[goal] = rotation;
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) => ikPositionWeights[goal] = weight;
        public void SetIKRotationWeight(AvatarIKGoal goal, float weight) => ikRotationWeights[goal] = weight;

        /// <summary>Before OnAnimatorIK: the goals and the body start where the animated pose puts them.</summary>
        internal void BeginIK()
        {
            bodyPosition = transform.position + Vector3.up;
            foreach (var (goal, bone) in new[] { (AvatarIKGoal.LeftFoot, HumanBodyBones.LeftFoot), (AvatarIKGoal.RightFoot, HumanBodyBones.RightFoot),
                                                 (AvatarIKGoal.LeftHand, HumanBodyBones.LeftHand), (AvatarIKGoal.RightHand, HumanBodyBones.RightHand) })
            {
                Transform t = GetBoneTransform(bone);
                if (t != null) ikPositions[goal] = t.position;
                ikRotations[goal] = t != null ? t.rotation : transform.rotation;
            }
        }
    }
}

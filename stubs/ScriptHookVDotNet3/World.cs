// Stand-in of ScriptHookVDotNet v3's entities and world for running ArmorKit outside the game: a
// plain in-memory world of peds, props, pickups, blips and cameras with the state ArmorKit reads.
// No physics, no AI and no rendering.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using GTA.Math;

namespace GTA
{
    public abstract class Entity
    {
        bool deleted;
        Vector3 position;

        public Model Model { get; set; }
        public Vector3 Rotation { get; set; }
        public bool IsVisible { get; set; } = true;
        public Entity AttachedTo { get; private set; }
        public string Attachment { get; private set; }

        public Vector3 Position
        {
            get => AttachedTo != null ? AttachedTo.Position + attachOffset : position;
            set => position = value;
        }

        Vector3 attachOffset;

        /// <summary>
        /// Always world X in this stub, while ScriptHookVDotNet's right vector turns with the
        /// entity's rotation.
        /// </summary>
        public Vector3 RightVector => new Vector3(1f, 0f, 0f);

        /// <summary>
        /// Adds the offset along world axes, while ScriptHookVDotNet first turns the offset by the
        /// entity's orientation.
        /// </summary>
        public Vector3 GetOffsetPosition(Vector3 offset) => Position + offset;

        public bool Exists() => !deleted;

        public void Delete() => deleted = true;

        /// <summary>
        /// Does nothing here, while in the game it hands the entity back to the engine for cleanup.
        /// </summary>
        public void MarkAsNoLongerNeeded() { }

        public void AttachTo(Entity entity, Vector3 position, Vector3 rotation) => Attach(entity, "entity", position, rotation);

        public void AttachTo(EntityBone bone, Vector3 position, Vector3 rotation) => Attach(bone.Owner, bone.Bone.ToString(), position, rotation);

        public void AttachTo(EntityBone bone, Vector3 position, Vector3 rotation, bool useSoftPinning, bool collision, bool isPed, bool fixedRotation, EulerRotationOrder rotationOrder, bool keepRelativeOffset, bool allowRotationSync)
            => Attach(bone.Owner, bone.Bone + " order " + (int)rotationOrder, position, rotation);

        void Attach(Entity entity, string where, Vector3 offset, Vector3 rotation)
        {
            AttachedTo = entity;
            attachOffset = offset;
            Attachment = where + " offset " + offset + " rotation " + rotation;
        }

        public void Detach()
        {
            position = Position;
            AttachedTo = null;
            Attachment = null;
        }

        public bool IsAttached() => AttachedTo != null;

        public override string ToString() => Model + " at " + Position + " rotation " + Rotation + (IsVisible ? "" : " hidden") + (AttachedTo != null ? " attached to " + AttachedTo.Model + " " + Attachment : "");
    }

    public sealed class Prop : Entity { }

    public sealed class Ped : Entity
    {
        int ragdollUntil;
        int speechUntil;
        string animDictionary;
        string animName;
        int animStart;
        int animDuration;

        public Ped(Model model, Vector3 position)
        {
            Model = model;
            Position = position;
            Bones = new PedBoneCollection(this);
            Task = new TaskInvoker(this);
            Weapons = new WeaponCollection(this);
        }

        public float HealthFloat { get; set; } = 200f;
        public int Health { get => (int)HealthFloat; set => HealthFloat = value; }
        public float MaxHealthFloat { get; set; } = 200f;
        public float ArmorFloat { get; set; }
        public int Armor { get => (int)ArmorFloat; set => ArmorFloat = value; }
        public bool IsDead { get => HealthFloat <= 0f; set => HealthFloat = value ? 0f : MaxHealthFloat; }
        public bool IsAlive => !IsDead;
        public bool IsHuman { get; set; } = true;
        public bool IsPlayer { get; set; }
        public bool IsOnFoot { get; set; } = true;
        public bool IsRunning { get; set; }
        public bool IsSprinting { get; set; }
        public bool IsFalling { get; set; }
        public bool IsSwimming { get; set; }
        public bool IsInMeleeCombat { get; set; }
        public bool IsProne { get; set; }
        public bool IsGettingUp { get; set; }
        public bool IsRagdoll => Game.GameTime < ragdollUntil;
        public bool IsAmbientSpeechPlaying => Game.GameTime < speechUntil;
        public string Speech { get; private set; }
        public string MovementClipSet { get; private set; }
        public PedBoneCollection Bones { get; }
        public TaskInvoker Task { get; }
        public WeaponCollection Weapons { get; }

        public bool IsInVehicle() => !IsOnFoot;

        public void Kill() => HealthFloat = 0f;

        public void Ragdoll(int duration, RagdollType type) => ragdollUntil = Game.GameTime + duration;

        public void PlayAmbientSpeech(string speechName, SpeechModifier modifier) => PlayAmbientSpeech(speechName, "", modifier);

        /// <summary>A line plays for two seconds of game time unless it is stopped.</summary>
        public void PlayAmbientSpeech(string speechName, string voiceName, SpeechModifier modifier)
        {
            Speech = speechName;
            speechUntil = Game.GameTime + 2000;
        }

        public void StopCurrentPlayingAmbientSpeech() => speechUntil = 0;

        public void StopCurrentPlayingSpeech() => speechUntil = 0;

        /// <summary>
        /// Both flag setters do nothing here, while in the game they change how the ped behaves.
        /// </summary>
        public void SetResetFlag(PedResetFlags flag, bool value) { }

        public void SetConfigFlag(PedConfigFlags flag, bool value) { }

        public void SetMovementClipSet(ClipSet clipSet, float blendSpeed) => MovementClipSet = clipSet.Name;

        public void ResetMovementClipSet(float blendSpeed) => MovementClipSet = null;

        internal void PlayAnim(string dictionary, string name, int duration)
        {
            animDictionary = dictionary;
            animName = name;
            animStart = Game.GameTime;
            animDuration = duration;
        }

        internal bool IsPlayingAnim(string dictionary, string name) => animDictionary == dictionary && animName == name && Game.GameTime < animStart + animDuration;

        internal float AnimTime(string dictionary, string name) => IsPlayingAnim(dictionary, name) ? (Game.GameTime - animStart) / (float)animDuration : 0f;

        public string Anim => !IsPlayingAnim(animDictionary, animName) ? "none" : animDictionary + "/" + animName + " " + AnimTime(animDictionary, animName).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
    }

    public class EntityBone
    {
        internal EntityBone(Entity owner, Bone bone)
        {
            Owner = owner;
            Bone = bone;
        }

        public Entity Owner { get; }
        public Bone Bone { get; }
        /// <summary>
        /// Gives the owner's position, while ScriptHookVDotNet returns the bone's own position in
        /// the world.
        /// </summary>
        public Vector3 Position => Owner.Position;
    }

    public sealed class PedBone : EntityBone
    {
        internal PedBone(Ped owner, Bone bone) : base(owner, bone) { }
    }

    public sealed class PedBoneCollection
    {
        readonly Ped owner;

        internal PedBoneCollection(Ped owner)
        {
            this.owner = owner;
        }

        public PedBone this[Bone bone] => new PedBone(owner, bone);
    }

    public sealed class TaskInvoker
    {
        readonly Ped ped;

        internal TaskInvoker(Ped ped)
        {
            this.ped = ped;
        }

        public void PlayAnimation(string animDict, string animName, float blendInSpeed, float blendOutSpeed, int duration, AnimationFlags flags, float playbackRate)
            => ped.PlayAnim(animDict, animName, duration);

        public void PlayAnimation(ClipDictAndAnimNamePair clip, AnimationBlendDelta blendInSpeed, AnimationBlendDelta blendOutSpeed, int duration, AnimationFlags flags, float startPhase)
            => ped.PlayAnim(clip.ClipDictionary, clip.ClipName, duration);

        public void ClearAll() => ped.PlayAnim(null, null, 0);
    }

    public sealed class Weapon
    {
        internal Weapon(WeaponHash hash)
        {
            Hash = hash;
        }

        public WeaponHash Hash { get; }

        /// <summary>
        /// Only three hashes map to their real groups here, and every other weapon reads as Pistol,
        /// unlike the game's own weapon data.
        /// </summary>
        public WeaponGroup Group =>
            Hash == WeaponHash.Unarmed ? WeaponGroup.Unarmed :
            Hash == WeaponHash.MicroSMG ? WeaponGroup.SMG :
            Hash == WeaponHash.CarbineRifle ? WeaponGroup.AssaultRifle : WeaponGroup.Pistol;
    }

    public sealed class WeaponCollection
    {
        readonly Ped owner;
        readonly List<WeaponHash> owned = new List<WeaponHash> { WeaponHash.Unarmed };
        Prop weaponObject;

        internal WeaponCollection(Ped owner)
        {
            this.owner = owner;
        }

        public Weapon Current { get; private set; } = new Weapon(WeaponHash.Unarmed);

        /// <summary>The weapon in hand as an entity, or null when unarmed.</summary>
        public Prop CurrentWeaponObject => Current.Hash == WeaponHash.Unarmed ? null
            : weaponObject ?? (weaponObject = new Prop { Model = new Model("w_" + Current.Hash.ToString().ToLowerInvariant()), Position = owner.Position });

        public bool HasWeapon(WeaponHash hash) => owned.Contains(hash);

        public void Give(WeaponHash hash)
        {
            if (!HasWeapon(hash))
                owned.Add(hash);
        }

        public bool Select(WeaponHash hash)
        {
            if (!HasWeapon(hash))
                return false;
            Current = new Weapon(hash);
            weaponObject = null;
            return true;
        }

        public override string ToString() => string.Join(",", owned) + " in hand " + Current.Hash;
    }

    public sealed class Pickup : Entity { }

    public sealed class Blip
    {
        public Vector3 Position { get; set; }
        public BlipSprite Sprite { get; set; }
        public BlipColor Color { get; set; }
        public string Name { get; set; }
        public BlipDisplayType DisplayType { get; set; }
        public bool IsShortRange { get; set; }
        public bool IsFlashing { get; set; }
    }

    public sealed class Camera
    {
        public Vector3 Position { get; set; }
        public Vector3 Rotation { get; set; }
        public float FieldOfView { get; set; }

        public void Delete() => World.Cameras.Remove(this);
    }

    public static class World
    {
        /// <summary>The model names that Model.Request finds.</summary>
        public static readonly List<string> KnownModels = new List<string> { "player_zero", "player_one", "player_two", "a_m_y_business_01", "prop_ld_health_pack", "armorplate1", "v_ilev_tt_plate01", "prop_tool_box_04", "prop_cs_burger_01" };
        public static readonly List<Ped> Peds = new List<Ped>();
        public static readonly List<Prop> Props = new List<Prop>();
        public static readonly List<Pickup> Pickups = new List<Pickup>();
        public static readonly List<Blip> Blips = new List<Blip>();
        public static readonly List<Camera> Cameras = new List<Camera>();

        public static bool RadarShown { get; set; } = true;
        public static int InteriorId { get; set; }
        public static Camera RenderingCamera { get; set; }

        public static Prop CreateProp(Model model, Vector3 position, bool dynamic, bool placeOnGround) => CreateProp(model, position, Vector3.Zero, dynamic, placeOnGround);

        /// <summary>
        /// The dynamic and placeOnGround arguments are ignored, so the prop stays exactly at the
        /// given position and is never dropped to the ground.
        /// </summary>
        public static Prop CreateProp(Model model, Vector3 position, Vector3 rotation, bool dynamic, bool placeOnGround)
        {
            var prop = new Prop { Model = model, Position = position, Rotation = rotation };
            Props.Add(prop);
            return prop;
        }

        public static Prop CreateAmbientPickup(PickupType type, Vector3 position, PickupPlacementFlags flags, int value, Model model) => CreateProp(model, position, false, false);

        public static Pickup CreatePickup(PickupType type, Vector3 position, Vector3 rotation, Model model, int value)
        {
            var pickup = new Pickup { Model = model, Position = position };
            Pickups.Add(pickup);
            return pickup;
        }

        public static Blip CreateBlip(Vector3 position)
        {
            var blip = new Blip { Position = position };
            Blips.Add(blip);
            return blip;
        }

        public static Camera CreateCamera(Vector3 position, Vector3 rotation, float fieldOfView)
        {
            var camera = new Camera { Position = position, Rotation = rotation, FieldOfView = fieldOfView };
            Cameras.Add(camera);
            return camera;
        }

        /// <summary>The world's peds within the radius, other than the given one.</summary>
        public static Ped[] GetNearbyPeds(Ped ped, float radius) => Peds.Where(p => p != ped && p.Exists() && p.Position.DistanceTo(ped.Position) <= radius).ToArray();

        /// <summary>
        /// Draws nothing, while the game lights the area on each frame this is called.
        /// </summary>
        public static void DrawLightWithRange(Vector3 position, Color color, float range, float intensity) { }
    }
}

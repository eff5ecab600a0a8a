// Level mechanics built in code (issue 6): pickups (butterfly, star, speed up/down), teleporter, moving
// block, rotating bridge, camera turn, blocks appearing, falling and breaking, a message, environment sounds and a
// variator. Paths go along +z; each pattern's triggers are on tiles the hero walks over.
using System.Collections.Generic;
using DG.Tweening;
using Level.Generator;
using Mechanic.Geometry;
using UnityEngine;
using Range = GameLib.Random.Range;

namespace Host
{
    public static class Mechanics
    {
        const string Dir = "Patterns01";
        static readonly AnimationCurve Linear = AnimationCurve.Linear(0f, 0f, 1f, 1f);

        // Called in Scenes.Game: "Pickups" (tag "pickup") and "Mechanics" (tag "mechanic") in Patterns01.
        public static void RegisterPatterns()
        {
            Pickups();
            var p = Patterns.Pattern("Mechanics", "mechanic");
            var a = Line(p, 0, 0, 14);
            Scenery(p, a);
            Transport(p, a[13]);
            Patterns.Ends(p, Vector3.zero, new Vector3(5, 0, 25));
            Patterns.Register(Dir, p);
        }

        // The environment's sounds: ambience fades in when the hero is created and out when it falls;
        // the wind is faded in and out by intents of the "Mechanics" pattern.
        public static void Environment(EnvironmentManager env)
        {
            var ambience = Sound("Ambience", env.transform);
            var wind = Sound("Wind", env.transform);
            env.environmentalSounds = new List<AudioComponent> { ambience, wind };
            var fadeIn = env.gameObject.AddComponent<EnvCmdFadeInAudio>();
            fadeIn.audioID = "Ambience";
            fadeIn.fadeInDelay = 0.5f;
            var fadeOut = env.gameObject.AddComponent<EnvCmdFadeOutAudio>();
            fadeOut.audioID = "Ambience";
            env.heroCreatedCommands = new List<EnvCommand> { fadeIn };
            env.heroStartFallingCommands = new List<EnvCommand> { fadeOut };
            env.heroRespawnedCommands = new List<EnvCommand>();
        }

        static AudioComponent Sound(string id, Transform parent)
        {
            var a = Build.Audio(id, parent, 20f, true);
            a.fadeInSettings = new FadeInSettings { fadeInDuration = 1f, fadeInCurve = Linear };
            a.fadeOutSettings = new FadeOutSettings { fadeOutDuration = 1f, fadeOutCurve = Linear };
            return a;
        }

        // "Pickups": butterflies on tiles 1 and 2, the star on 4, speed up on 6, speed down on 8.
        static void Pickups()
        {
            var p = Patterns.Pattern("Pickups", "pickup");
            var b = Patterns.Path(p, "zzzzzzzzz");
            var butterfly = Butterfly();
            Pickup<GeneratePickableCoin>(b[1], butterfly);
            Pickup<GeneratePickableCoin>(b[2], butterfly);
            Pickup<GeneratePickableStar>(b[4], Star());
            Pickup<GeneratePickableHeroSpeedIncreaser>(b[6], Build.Prefab(Item("SpeedUp", Affect.AffectType.HeroSpeedUp)));
            Pickup<GeneratePickableHeroSpeedDecreaser>(b[8], Build.Prefab(Item("SpeedDown", Affect.AffectType.HeroSpeedDown)));
            Patterns.Register(Dir, p);
        }

        static void Pickup<T>(Block block, GameObject item) where T : GeneratePickableBase
        {
            block.Surface().gameObject.AddComponent<T>().ItemPrefab = item;
        }

        // A pickup model: its affects, and an effect that shrinks it away.
        static GameObject Item(string name, Affect.AffectType affect, params System.Type[] components)
        {
            var go = Build.Go(name, null, components);
            go.AddComponent<AffectHolder>().Affects.Add(affect);
            if (components.Length == 0) go.AddComponent<PickableEffect>().DoPickupScaledown = true;
            return go;
        }

        // Takes off, and its animator's take-off state ends in the OnFlight event; then it flies to the score.
        static GameObject Butterfly()
        {
            var go = Item("Butterfly", Affect.AffectType.GiveScore2, typeof(Animator), typeof(TrailRenderer));
            var b = go.AddComponent<PickableEffectButterfly>();
            b.Animator = go.GetComponent<Animator>();
            b.Animator.AddEvent("Idle", "NextAnimationState", 0.4f, "OnFlight");
            b.TrailRenderer = go.GetComponent<TrailRenderer>();
            b.TakeOffCurve = Linear;
            b.TakeOffDuration = 0.4f;
            b.TakeOffAltitude = 1f;
            b.DurationTransitionToHUD = 1f;
            b.ControlPointMultiplier = 2f;
            return Build.Prefab(go);
        }

        static GameObject Star()
        {
            var go = Item("Star", Affect.AffectType.GiveStar, typeof(Animator));
            var s = go.AddComponent<PickableEffectStar>();
            s.Animator = go.GetComponent<Animator>();
            s.Star = Build.Go("StarModel", go.transform, typeof(MeshRenderer)).transform;
            s.TakeOffCurve = Linear;
            s.TakeOffDuration = 0.4f;
            s.TakeOffAltitude = 1f;
            s.DurationTransitionToHUD = 1f;
            s.ControlPointMultiplier = 2f;
            return Build.Prefab(go);
        }

        // "Mechanics", second part: the teleporter door (0, 13) sends the hero to (2, 15); stepping on (2, 16) turns a bridge on a
        // pivot at (2, 18) into line; a ferry (moving block) at (2, 22) carries the standing hero to
        // (5, 22), where a tap walks on to the exit.
        static void Transport(GameObject p, Block door)
        {
            var r = p.transform;
            var teleporter = door.gameObject.AddComponent<Teleporter>();
            teleporter.SfxTeleport = door.gameObject.AddComponent<AudioSource>();
            var after = Line(p, 2, 15, 3);
            teleporter.Destination = after[0].Surface();
            Patterns.Trigger<TriggerAttachSurface>(door.Surface().gameObject, 0, Patterns.Intent<IntentHeroTeleport>(door.Surface().gameObject, door.gameObject));

            var pivot = Build.Go("Pivot", r, typeof(Group)).At(2, 0, 18);
            var rotator = pivot.AddComponent<ObjectRotator>();
            rotator.LogChecker.LogLevel = LogChecker.Level.Normal;
            for (int i = 0; i < 3; i++) Patterns.Block(p, new Vector3(i, 0, 0), pivot.transform);
            var s = after[1].Surface().gameObject;
            var turn = Patterns.Intent<IntentObjectRotate>(s, pivot);
            turn.Angles = new Vector3(0f, -90f, 0f);
            turn.Rotation = IntentObjectRotate.RotationType.Incremental;
            turn.RotationTime = 0.6f;
            turn.Easing = Ease.InOutQuad;
            Patterns.Trigger<TriggerStepSurface>(s, 1, turn);

            Line(p, 2, 21, 1);
            var ferry = Patterns.Block(p, new Vector3(2, 0, 22));
            var moving = ferry.gameObject.AddComponent<BlockMoving>();
            moving.BlockMovingMode = BlockMoving.CycleMode.Shot;
            moving.LoopLimit = 1;
            moving.WayPoints = new[] { WayPoint(r, 2, 22, 0.3f, 1.5f), WayPoint(r, 5, 22, 0f, 0f) };
            moving.Log.LogLevel = LogChecker.Level.Normal;
            s = ferry.Surface().gameObject;
            Patterns.Trigger<TriggerAttachSurface>(s, 1, Patterns.Intent<IntentHeroStop>(s), Patterns.Intent<IntentHeroDisableControl>(s), Patterns.Intent<IntentStartWaypointMoving>(s, ferry.gameObject));
            var enable = Patterns.Intent<IntentHeroDisableControl>(ferry.gameObject);
            enable.SetToEnabled = true;
            Patterns.Trigger<TriggerWPReached>(ferry.gameObject, 1, enable).WhichWp = moving.WayPoints[1];
            Line(p, 5, 23, 2);
        }

        // Blocks in a line along +z from cell (x, 0, z).
        static Block[] Line(GameObject p, int x, int z, int count)
        {
            var blocks = new Block[count];
            for (int i = 0; i < count; i++) blocks[i] = Patterns.Block(p, new Vector3(x, 0, z + i));
            return blocks;
        }

        static WayPoint WayPoint(Transform parent, int x, int z, float delay, float time)
        {
            var wp = Build.Add<WayPoint>("WayPoint", parent);
            wp.transform.localPosition = new Vector3(x, 0, z);
            wp.MovRule = new WayPoint.MovingRule { StartDelay = delay, MovingTime = time, Easing = Ease.Linear };
            return wp;
        }

        // "Mechanics", first part (x 0, z 0-13): the camera turns on tile 1 and back on 10; tiles 5 and 6 appear when the
        // hero steps on 2 and fall when it steps on 9; tiles 10 and 11 break when it steps on 12; a message shows and the wind fades in on 1, out on
        // 11; a variator picks one of three lamp/tree/rock variants beside the path.
        static void Scenery(GameObject p, Block[] b)
        {
            var camera = Build.Go("CameraRotator", p.transform, typeof(CameraRotator));
            Patterns.Trigger<TriggerStepSurface>(b[1].Surface().gameObject, 1, CameraTurn(b[1], camera, 90f), Message(b[1]), Wind<IntentFadeInEnvironmentSound>(b[1]));
            Patterns.Trigger<TriggerStepSurface>(b[10].Surface().gameObject, 1, CameraTurn(b[10], camera, -90f));
            Patterns.Trigger<TriggerStepSurface>(b[11].Surface().gameObject, 1, Wind<IntentFadeOutEnvironmentSound>(b[11]));

            var gap = new[] { b[5], b[6] };
            foreach (var g in gap) Build.Set(g, "appearAtStart", false);
            var appear = Patterns.Intent<IntentBlocksAppear>(b[2].Surface().gameObject);
            appear.blocks = gap;
            appear.duration = 0.3f;
            appear.maxDelayVariation = 0f;
            Patterns.Trigger<TriggerStepSurface>(b[2].Surface().gameObject, 1, appear);
            var fall = Patterns.Intent<IntentBlocksFall>(b[9].Surface().gameObject);
            fall.blocks = gap;
            fall.maxDelayVariation = 0f;
            Patterns.Trigger<TriggerStepSurface>(b[9].Surface().gameObject, 1, fall);
            var broken = new[] { b[10], b[11] };
            foreach (var t in broken) t.TileModel.gameObject.AddComponent<TileBreakAnim>().Animator = t.TileModel.GetComponent<Animator>();
            var breaking = Patterns.Intent<IntentBlocksFall>(b[12].Surface().gameObject);
            breaking.blocks = broken;
            breaking.animationType = BaseDisappearAnimation.DisappearType.Break;
            breaking.maxDelayVariation = 0f;
            Patterns.Trigger<TriggerStepSurface>(b[12].Surface().gameObject, 1, breaking);

            var variator = p.AddComponent<Variator>();
            variator.Log.LogLevel = LogChecker.Level.Normal;
            variator.Variants = new List<Variator.VariantItem> { new Variator.VariantItem { Prob = 1f }, new Variator.VariantItem { Prob = 1f }, new Variator.VariantItem { Prob = 1f } };
            variator.ChooseVariants = new Range(1, 1);
            var lamp = Decor<OptionVariantEnabler>("Lamp", b[3], 0);
            lamp.IsEnableOwnerObject = true;
            lamp.gameObject.SetActive(false);
            Decor<OptionVariantDisabler>("Tree", b[4], 1).IsDisableOwnerObject = true;
            Decor<OptionVariantDestroyer>("Rock", b[7], 2).IsDestroyOwnerObject = true;
            Decor<OptionVariantDoNothing>("Grass", b[8], 2);
        }

        static T Decor<T>(string name, Block beside, int variant) where T : OptionVariant
        {
            var o = Build.Go(name, beside.transform, typeof(MeshRenderer)).At(-0.4f, 0.6f, 0f).AddComponent<T>();
            o.VariantIndex = variant;
            return o;
        }

        static IntentCameraRotate CameraTurn(Block on, GameObject rotator, float angle)
        {
            var turn = Patterns.Intent<IntentCameraRotate>(on.Surface().gameObject, rotator);
            turn.Angles = new Vector3(0f, angle, 0f);
            turn.IsIncrement = true;
            turn.IsBulletTime = true;
            turn.RotationTime = 0.5f;
            return turn;
        }

        static IntentShowMessage Message(Block on)
        {
            var m = Patterns.Intent<IntentShowMessage>(on.Surface().gameObject);
            m.Message = "Listen to the wind";
            m.SubMessage = "it comes and goes";
            m.Duration = 2f;
            m.MaingColor = m.SubColor = Color.white;
            return m;
        }

        static T Wind<T>(Block on) where T : IntentBase
        {
            var i = Patterns.Intent<T>(on.Surface().gameObject);
            if (i is IntentFadeInEnvironmentSound fadeIn) fadeIn.audioID = "Wind";
            if (i is IntentFadeOutEnvironmentSound fadeOut) fadeOut.audioID = "Wind";
            return i;
        }
    }
}

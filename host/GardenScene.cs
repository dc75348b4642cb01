// The game scene "Garden": a house (floor, walls, doors), the garden it opens on, the player, the enemy, items,
// locks, the cage, a hiding place, hints and the in-game views. Units are metres; the house spans x and z -10..10,
// the garden lies north of it (z 10..20) behind the entrance door.
using System.Collections.Generic;
using Config;
using Controllers;
using Controllers.Buttons;
using Controllers.Inputs;
using Controllers.PatrolPoint;
using Misc;
using Unity;
using Unity.ActionObjects;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;
using Zenject;
using Assets.Scripts.Controllers.Buttons;
using static Host.SceneKit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Makes a tagged object at center with a solid box of the given size centred on it.
        /// HouseFloor and Garden are 1 m thick and centred at y -0.5, so their tops lie at y 0.
        /// </summary>
        static GameObject Solid(string name, string tag, Vector3 center, Vector3 size, Transform parent = null)
        {
            var go = Obj(name, parent, center, tag);
            Box(go, Vector3.zero, size);
            return go;
        }

        /// <summary>
        /// Makes one clip per name, in the order given.
        /// </summary>
        static List<AudioClip> Clips(params string[] names) => new List<string>(names).ConvertAll(n => new AudioClip(n));

        /// <summary>
        /// Collects the keyed clip lists and adds a PlaySound that plays them through an audio
        /// source made on the same object.
        /// </summary>
        static PlaySound Sounds(GameObject go, params (string key, string[] clips)[] sounds)
        {
            var list = new List<PlaySound.Sound>();
            foreach (var (key, clips) in sounds) list.Add(new PlaySound.Sound { key = key, clips = Clips(clips) });
            return Add<PlaySound>(go, ("source", Audio(go)), ("sounds", list));
        }

        /// <summary>
        /// Builds step sounds for one walker on a child object 0.1 m up. Prefix player gives clips
        /// player_step_wood1 and player_step_wood2 under floor, and one clip each under floorB,
        /// grass and stairs. These keys mirror the ground tags Floor, FloorB, Grass and Stairs with
        /// a lower-case first letter.
        /// </summary>
        static StepsImitation Steps(Transform parent, string prefix)
        {
            var go = Obj(prefix + "Steps", parent, new Vector3(0, 0.1f, 0));
            var sound = Sounds(go, ("floor", new[] { prefix + "_step_wood1", prefix + "_step_wood2" }), ("floorB", new[] { prefix + "_step_carpet" }),
                ("grass", new[] { prefix + "_step_grass" }), ("stairs", new[] { prefix + "_step_stairs" }));
            return Add<StepsImitation>(go, ("playSound", sound));
        }

        /// <summary>
        /// Cameras start disabled unless asked otherwise; in this scene only PlayerCamera is built
        /// enabled.
        /// </summary>
        static Camera Cam(string name, Transform parent, Vector3 pos, Vector3 euler, bool enabled = false)
        {
            var go = Obj(name, parent, pos);
            go.transform.localEulerAngles = euler;
            var cam = go.AddComponent<Camera>();
            cam.enabled = enabled;
            return cam;
        }

        /// <summary>A door swinging on its frame; a trigger around the hinge (tagged like the door) lets the player and her reach it.</summary>
        static DoorScript Door<T>(string name, Vector3 framePos, float width, float degree, string tag, Transform patrol, bool reachable = true) where T : DoorScript
        {
            // The frame sits at framePos, and the door object, its pivot, sits half a width to the
            // left, which puts the hinge at one edge. The solid panel is centred half a width back
            // to the right. For width 2 at x 0, the pivot is at x -1 and the panel spans x -1..1.
            var frame = Obj(name + "Frame", null, framePos);
            var door = Obj(name, frame.transform, new Vector3(-width / 2, 0, 0), tag);
            Box(door, new Vector3(width / 2, 1.1f, 0), new Vector3(width, 2.2f, 0.1f));
            // The trigger is centred on the hinge and 2w+0.4 wide. For width 2 that is 4.4 m,
            // reaching 2.2 m from the hinge and so covering the whole 2 m swing. The cage door is
            // built without this trigger.
            if (reachable) Box(door, new Vector3(0, 1.1f, 0), new Vector3(2 * width + 0.4f, 2.2f, 2 * width + 0.4f), true);
            Audio(door);
            door.AddComponent<NavMeshObstacle>();
            return Add<T>(door, ("_doorOpeningDegree", degree), ("_patrolPosition", patrol), ("openSound", new AudioClip("door_open")), ("closeSound", new AudioClip("door_close")));
        }

        static T Item<T>(string name, Transform items, Vector3 pos, Hint hint = null) where T : ItemController
        {
            var go = Obj(name, items, pos);
            // Only the small 0.3 m box is handed over as the item's touch collider; the 1.2 × 2.4
            // × 1.2 trigger around it is a separate, larger collider.
            var touch = Box(go, Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f));
            Box(go, Vector3.zero, new Vector3(1.2f, 2.4f, 1.2f), true);
            go.AddComponent<Rigidbody>();
            Audio(go);
            // Items are parented to the shared Items container, which is also handed to each item.
            // The hint is null unless a caller passes one, as the pot does.
            return Add<T>(go, ("_itemsContainer", items), ("_touchColliders", new Collider[] { touch }), ("disableHint", hint));
        }

        static GameObject ActionArea(string name, Vector3 pos, Vector3 solidSize)
        {
            // Builds a fixed object with a solid body of solidSize and a 1.6 × 2.5 × 1.6 trigger
            // lowered by 0.5 m. At y 1 the trigger spans y -0.75 to 1.75, so it reaches the floor.
            var go = Obj(name, null, pos);
            Box(go, Vector3.zero, solidSize);
            Box(go, new Vector3(0, -0.5f, 0), new Vector3(1.6f, 2.5f, 1.6f), true);
            return go;
        }

        static Animator Anim(GameObject go, params string[] states)
        {
            var anim = go.AddComponent<Animator>();
            // States are added in the order given.
            foreach (var s in states) anim.AddState(s);
            return anim;
        }

        static void BuildGarden()
        {
            // The installer is created and passed to Context before any object in the scene is
            // bound.
            var installer = Obj("Installers").AddComponent<Floor1SceneInstaller>();
            Context(installer);

            // Ground, walls and zones.
            Solid("HouseFloor", "Floor", new Vector3(0, -0.5f, 0), new Vector3(20, 1, 20));
            // The garden slab runs z 10..20 with its top at y 0, flush with the house floor (z
            // -10..10), so the way out through the entrance stays level.
            Solid("Garden", "Grass", new Vector3(0, -0.5f, 15), new Vector3(20, 1, 10));
            // Carpet and stair tops sit slightly above the floor, at y 0.02 and 0.05, where they
            // overlap it.
            Solid("Carpet", "FloorB", new Vector3(-6, -0.48f, 6), new Vector3(3, 1, 3));
            Solid("Stairs", "Stairs", new Vector3(8, -0.45f, -8), new Vector3(2, 1, 3));
            // The two north walls each run 9 m, at x -10..-1 and 1..10. This leaves a 2 m gap at x
            // -1..1 that the entrance door (width 2, frame at x 0, z 10) fills.
            Solid("NorthWallWest", "Wall", new Vector3(-5.5f, 1.5f, 10), new Vector3(9, 3, 0.2f));
            Solid("NorthWallEast", "Wall", new Vector3(5.5f, 1.5f, 10), new Vector3(9, 3, 0.2f));
            Solid("SouthWall", "Wall", new Vector3(0, 1.5f, -10), new Vector3(20, 3, 0.2f));
            Solid("WestWall", "Wall", new Vector3(-10, 1.5f, 0), new Vector3(0.2f, 3, 20));
            Solid("EastWall", "Wall", new Vector3(10, 1.5f, 0), new Vector3(0.2f, 3, 20));
            // The kitchen wall runs x -10..-3 along z -3. The kitchen door, framed at x -2 with
            // width 2, covers the next stretch, x -3..-1.
            Solid("KitchenWall", "Wall", new Vector3(-6.5f, 1.5f, -3), new Vector3(7, 3, 0.2f));
            Solid("Table", "Untagged", new Vector3(-3, 0.4f, 6.5f), new Vector3(1, 0.8f, 1));
            // Floor triggers: one just inside the entrance (z 8.5..9.5) and one around the stairs
            // at (8, -8).
            var firstFloor = Obj("FirstFloorTrigger", null, new Vector3(0, 1, 9));
            Box(firstFloor, Vector3.zero, new Vector3(2, 2, 1), true);
            firstFloor.AddComponent<FirstFloorTriggerScript>();
            var secondFloor = Obj("SecondFloorTrigger", null, new Vector3(8, 1, -8));
            Box(secondFloor, Vector3.zero, new Vector3(2, 2, 2), true);
            secondFloor.AddComponent<SecondFloorTriggerScript>();

            // Doors.
            var entrancePatrol = Obj("EntrancePatrolPos", null, new Vector3(0, 0, 8));
            // Door returns the base type, so the result is cast back to EnterenceController.
            var entrance = (EnterenceController)Door<EnterenceController>("EntranceDoor", new Vector3(0, 0, 10), 2, 90, "Door", entrancePatrol.transform);
            var kitchenPatrol = Obj("KitchenPatrolPos", null, new Vector3(-4, 0, -5));
            var kitchenHardPatrol = Obj("KitchenHardPatrolPos", null, new Vector3(-6, 0, -6));
            var kitchenDoor = Door<DoorScript>("KitchenDoor", new Vector3(-2, 0, -3), 2, 90, "Door", kitchenPatrol.transform);
            // The kitchen door takes two further fields that Door does not set.
            Set(kitchenDoor, "_hardPatrolPosition", kitchenHardPatrol.transform);
            Set(kitchenDoor, "_doorPositionToMotherClose", DoorScript.DoorPositionToMotherClose.More);

            // The player, the hands and the death camera.
            var player = Obj("Player", null, new Vector3(-6, 0, 6), "Player");
            // The player starts on the carpet at (-6, 0, 6), turned 90° about y to face +x toward
            // the table at x -3.
            player.transform.localEulerAngles = new Vector3(0, 90, 0);
            // The 1.8 m box is raised 0.9 m so its bottom meets the floor at y 0.
            Box(player, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
            player.AddComponent<Rigidbody>().isKinematic = true;
            // The view camera sits at an eye height of 1.6 m. It is the only camera enabled at
            // start, and it carries the main-camera tag and an audio listener.
            var playerCam = Cam("PlayerCamera", player.transform, new Vector3(0, 1.6f, 0), Vector3.zero, true);
            playerCam.tag = "MainCamera";
            playerCam.gameObject.AddComponent<AudioListener>();
            playerCam.gameObject.AddComponent<FlareLayer>();
            var throwPoint = Obj("ThrowPoint", playerCam.transform, new Vector3(0, 0, 0.6f));
            // The hands and the throw point hang under the camera, the throw point 0.6 m ahead of
            // the eye, so both follow where the player looks.
            var hands = Add<HandsController>(Obj("Hands", playerCam.transform, new Vector3(0.3f, -0.3f, 0.5f)), ("trThrow", throwPoint.transform));
            var groundChecker = Obj("GroundChecker", player.transform, new Vector3(0, 0.05f, 0));
            var playerController = Add<PlayerController>(player, ("cams", new[] { playerCam }), ("_viewPoint", playerCam.transform),
                ("_groundChecker", groundChecker.transform), ("_stepsImitation", Steps(player.transform, "player")));
            Bind(player, playerController);
            Bind(hands.gameObject, hands);
            // A 2 × 2 × 1 trigger at z 8..9, just inside the entrance, hands that door and the
            // player to OnPlayerTriggDoorSpace.
            var entranceSpace = Obj("EntranceSpace", null, new Vector3(0, 1, 8.5f));
            Box(entranceSpace, Vector3.zero, new Vector3(2, 2, 1), true);
            Add<OnPlayerTriggDoorSpace>(entranceSpace, ("door", entrance), ("player", player));

            var animationGo = Obj("AnimationController");
            // The death camera hangs under the player camera and moves with it.
            var deathCam = Obj("DeathCamera", playerCam.transform);
            var deathAnim = Anim(deathCam);
            // Death is set up with length 3 and Dead after it. It fires HitMePlease at 0.8 and
            // MakeMeHurt at 1.2, each with argument 1.
            deathAnim.AddState("Death", 3f, "Dead");
            deathAnim.AddEvent("Death", 0.8f, "HitMePlease", 1);
            deathAnim.AddEvent("Death", 1.2f, "MakeMeHurt", 1);
            var confirmation = ScriptableObject.CreateInstance<AnimConfirmation>();
            // Entering Dead sends the event name dead; leaving it sends an empty name.
            confirmation.onEnter = new AnimConfirmation.SendMessInfo { evName = "dead" };
            confirmation.onExit = new AnimConfirmation.SendMessInfo { evName = "" };
            deathAnim.AddState("Dead", 0, null, confirmation);
            deathCam.AddComponent<DeathEvent>();
            // TransferTo points at the AnimationController object, whose controller below receives
            // this animator as _deathAnimator.
            Add<TransferTo>(deathCam, ("transferTo", animationGo));

            // The enemy.
            var mother = Obj("Stepmother", null, new Vector3(0, 0, 14), "StepMother");
            // The enemy starts in the garden at z 14, turned 180° to face -z toward the entrance
            // door.
            mother.transform.localEulerAngles = new Vector3(0, 180, 0);
            Box(mother, new Vector3(0, 0.9f, 0), new Vector3(0.6f, 1.8f, 0.6f));
            mother.AddComponent<Rigidbody>().isKinematic = true;
            mother.AddComponent<NavMeshAgent>();
            var motherAnim = Anim(mother, "Idle");
            // Kill is set up with length 2, returning to Idle. It fires MakeHit at 0.5 and 1.0,
            // carrying 1 and 2.
            motherAnim.AddState("Kill", 2f, "Idle");
            motherAnim.AddEvent("Kill", 0.5f, "MakeHit", 1);
            motherAnim.AddEvent("Kill", 1.0f, "MakeHit", 2);
            var view = Obj("ViewPoint", mother.transform, new Vector3(0, 1.6f, 0.2f));
            var speechGo = Obj("Speech", mother.transform, new Vector3(0, 1.6f, 0));
            var speeches = new List<StMotherSpeach.EventSpeach>();
            // Three phrases times two language suffixes give six entries, each with two rude and
            // two censored clips. For example, patrol_en takes patrol_en_rude1, patrol_en_rude2,
            // patrol_en_cens1 and patrol_en_cens2.
            foreach (var phrase in new[] { "patrol", "visibility", "killing" })
                foreach (var lang in new[] { "_en", "_ru" })
                    speeches.Add(new StMotherSpeach.EventSpeach { name = phrase + lang, rudeLexic = Clips($"{phrase}{lang}_rude1", $"{phrase}{lang}_rude2"), censLexic = Clips($"{phrase}{lang}_cens1", $"{phrase}{lang}_cens2") });
            var speech = Add<StMotherSpeach>(speechGo, ("auSrc", Audio(speechGo)), ("eventSpeachList", speeches));
            var motherSteps = Steps(mother.transform, "mother");
            // The steps object's own PlaySound is passed again as playSound, so the controller and
            // the step sounds share one player. The entrance door and its 3 s delay are passed in
            // as well.
            var mother_ = Add<StepmotherController>(mother, ("_viewPoint", view.transform), ("speachPhrase", speech), ("stepsImitation", motherSteps),
                ("playSound", motherSteps.playSound), ("stepsMixer", new AudioMixer("StepsMixer")), ("speachMixer", new AudioMixer("SpeechMixer")),
                ("_panKillAudio", new AudioClip("pan_kill")), ("_waypointKey", "stepmother_waypoint"), ("_visibilityKey", "stepmother_visibility"),
                ("_actionKey", "stepmother_action"), ("_enteranceDelay", 3f), ("_enterence", entrance));
            Bind(mother, mother_);
            // Two patrol points stand on the east side of the first floor, at z -6 and 6.
            Add<MotherPatrolPointController>(Obj("PatrolPoint1", null, new Vector3(6, 0, -6)), ("_location", Location.FirstFloor));
            Add<MotherPatrolPointController>(Obj("PatrolPoint2", null, new Vector3(6, 0, 6)), ("_location", Location.FirstFloor));
            var lastSaw = Obj("LastPlayerSawPoint");
            Bind(lastSaw, lastSaw.AddComponent<LastSawPlayerPointController>());

            // Impact clips for wood, grass and wall, plus both animators built above.
            var animationController = Add<AnimationController>(animationGo, ("itemToWood", new AudioClip("item_wood")), ("itemToGrass", new AudioClip("item_grass")),
                ("itemToWall", new AudioClip("item_wall")), ("_deathAnimator", deathAnim), ("_stepmotherAnimator", motherAnim));
            Bind(animationGo, animationController);

            // Hints.
            var keyHint = Obj("KeyHint", null, new Vector3(-3, 0, 6.5f));
            // The hint's 4 × 2 × 4 area box around the table starts disabled.
            var keyArea = Box(keyHint, new Vector3(0, 1, 0), new Vector3(4, 2, 4));
            keyArea.enabled = false;
            var keyHintProps = Obj("KeyHintProps", keyHint.transform);
            var projection = Obj("KeyProjection", keyHintProps.transform);
            // The projection's animation is set to start when the hint camera is ready
            // (AtCamReady).
            var hint = Add<Hint>(keyHint, ("id", Hint.HintId.Key), ("boxArea", keyArea), ("hintInstalation", keyHintProps),
                ("cam", Cam("KeyHintCamera", keyHint.transform, new Vector3(0, 2.5f, -2), new Vector3(40, 0, 0))),
                ("projections", new List<Hint.Projection> { new Hint.Projection { gm = projection, anim = Anim(projection), animStart = Hint.ProjAnimStart.AtCamReady } }));

            // Items: a pot on the table with the key inside, and the tools that the locks take.
            var items = Obj("Items").transform;
            // The key and the pot share one spot on the table. The table top is at y 0.8, and a
            // 0.3 m touch box centred at 0.95 rests on it. The pot holds the key and the table
            // hint.
            var key = Item<ItemController>("Key", items, new Vector3(-3, 0.95f, 6.5f));
            var pot = Item<PotController>("Pot", items, new Vector3(-3, 0.95f, 6.5f), hint);
            var broken = Obj("BrokenPot");
            var pieces = new List<GameObject>();
            for (int i = 1; i <= 3; i++) pieces.Add(Obj("Piece" + i, broken.transform, new Vector3(0.1f * i, 0, 0)));
            Add<BrokenPieces>(broken, ("pieces", pieces));
            // The broken pot becomes an asset that the pot keeps as _crashedPot. Its three pieces
            // sit 0.1 m apart in x.
            Engine.MakeAsset(broken);
            Set(pot, "_crashedPot", broken);
            Set(pot, "_key", key);
            // The cutters start at spot A and the screwdriver on the floor at (7, 7). A height of
            // 0.15 puts each 0.3 m touch box on the floor.
            var cutters = Item<ItemController>("Cutters", items, new Vector3(-8, 0.15f, 8));
            var screwdriver = Item<ItemController>("Screwdriver", items, new Vector3(7, 0.15f, 7));
            var spots = new List<Transform>();
            var spotCams = new List<Transform>();
            // Each spot gets a camera 1.5 m east and 2 m up, turned to yaw 270 to face west back
            // at it. It is pitched 53° because atan(2 / 1.5) ≈ 53°.
            foreach (var (n, p) in new[] { ("CuttersSpotA", new Vector3(-8, 0.15f, 8)), ("CuttersSpotB", new Vector3(8, 0.15f, -5)), ("CuttersSpotC", new Vector3(-8, 0.15f, -1)) })
            {
                spots.Add(Obj(n, null, p).transform);
                spotCams.Add(Cam(n + "Camera", null, p + new Vector3(1.5f, 2, 0), new Vector3(53, 270, 0)).transform);
            }
            // RandomPlacement places the cutters among the three spots at start. HintForRandom
            // gets the cameras in the same order, so camera i belongs to spot i.
            Add<RandomPlacement>(Obj("RandomPlacement"), ("autoSet", RandomPlacement.AutoSet.AtStart),
                ("itemInfos", new List<RandomPlacement.ItemInfo> { new RandomPlacement.ItemInfo { trItem = cutters.transform, randPositions = spots } }));
            var cuttersHint = Obj("CuttersHint").AddComponent<HintForRandom>();
            cuttersHint.itemInfos = new List<HintForRandom.ItemInfo> { new HintForRandom.ItemInfo { trItem = cutters.transform, camList = spotCams } };
            cutters.disableHintFR = cuttersHint;

            // The cage and its locks, the code lock, the falling panel.
            var cageDoor = Door<DoorScript>("CageDoor", new Vector3(-7, 0, -6), 1.5f, 100, "Untagged", Obj("CagePatrolPos", null, new Vector3(-7, 0, -5)).transform, false);
            var padlock = ActionArea("Padlock", new Vector3(-6, 1, -4.6f), new Vector3(0.2f, 0.2f, 0.2f));
            padlock.AddComponent<Rigidbody>().isKinematic = true;
            Add<PlayOnDrop>(padlock, ("source", Audio(padlock, "lock_drop")));
            var padlockProjection = Obj("PadlockHintProjection", padlock.transform);
            // The padlock takes the key. The wires below take the cutters, and the panel takes the
            // screwdriver.
            var padlockLock = Add<LockController>(padlock, ("_interactItem", key), ("disableHintProj", padlockProjection));
            var wires = ActionArea("Wires", new Vector3(-8.5f, 1, -4.6f), new Vector3(0.4f, 0.4f, 0.1f));
            var normalWires = Obj("WiresNormal", wires.transform).AddComponent<WireController>();
            // The cut wires are built inactive and the normal wires active.
            var cutWires = Obj("WiresCut", wires.transform, null, null, false).AddComponent<WireController>();
            var wiresLock = Add<WiresController>(wires, ("_interactItem", cutters), ("_normalWires", normalWires), ("_cutedWires", cutWires));
            var codeLockGo = ActionArea("CodeLock", new Vector3(-4.3f, 1, -4.6f), new Vector3(0.3f, 0.3f, 0.1f));
            var texts = new List<TextMesh>();
            var indicators = new List<MeshRenderer>();
            for (int i = 1; i <= 3; i++)
            {
                // The code notes sit on the east wall at z -1, 2 and 5 (-4 + 3i). The indicators
                // sit 0.1 m apart on the lock, and texts and indicators are kept in matching
                // order.
                texts.Add(Obj("CodeNote" + i, null, new Vector3(9.8f, 1.5f, -4 + 3 * i)).AddComponent<TextMesh>());
                indicators.Add(Obj("CodeIndicator" + i, codeLockGo.transform, new Vector3(-0.1f + 0.1f * i, 0.2f, 0)).AddComponent<MeshRenderer>());
            }
            var codeLock = Add<CodeLock>(codeLockGo, ("combTexts", texts), ("meshIndicators", indicators),
                ("positiveMeshMaterial", new Material("indicator_green")), ("negativeMeshMaterial", new Material("indicator_red")));
            // A panel high on the south wall, at y 2, that takes the screwdriver.
            var panel = ActionArea("Panel", new Vector3(5, 2, -9.7f), new Vector3(1, 1, 0.1f));
            panel.AddComponent<Rigidbody>().isKinematic = true;
            Add<FallingItemController>(panel, ("_interactItem", screwdriver));

            // The padlock hint area starts disabled, like the key hint's. Each of its two cameras
            // carries a marker 1.5 m below it and 1 m behind it.
            var padlockHintGo = Obj("PadlockHint", null, new Vector3(-4, 0, -1));
            var padlockArea = Box(padlockHintGo, new Vector3(0, 1, 0), new Vector3(3, 2, 3));
            padlockArea.enabled = false;
            var doorCams = new List<Transform>();
            foreach (var (n, p) in new[] { ("HallDoorCam", new Vector3(-2, 2, 0)), ("GardenDoorCam", new Vector3(0, 2, 12)) })
            {
                var c = Cam(n, null, p, new Vector3(30, 200, 0));
                Obj(n + "Marker", c.transform, new Vector3(0, -1.5f, -1));
                doorCams.Add(c.transform);
            }
            // This hint uses the same Key id as the pot's hint and points at the padlock.
            Add<HintFR>(padlockHintGo, ("id", Hint.HintId.Key), ("boxAreas", new List<BoxCollider> { padlockArea }), ("trItem", padlock.transform), ("cams", doorCams));

            // The cutscene camera looks south (yaw 180) over the cage.
            var cutsceneCam = Cam("CutsceneCamera", null, new Vector3(-7, 2.5f, -2), new Vector3(30, 180, 0));
            var cutsceneProps = Obj("CutsceneProps");
            var cutsceneAnimGo = Obj("CutsceneAnimator");
            var cutsceneAnim = Anim(cutsceneAnimGo, "Idle");
            cutsceneAnim.updateMode = AnimatorUpdateMode.UnscaledTime;
            // Play fires PlayAudioSource at 0.2, with the cage_creak source added to the same
            // object, and fires CallEvent with end at 2.
            cutsceneAnim.AddState("Play", 0);
            cutsceneAnim.AddEvent("Play", 0.2f, "PlayAudioSource");
            cutsceneAnim.AddEvent("Play", 2f, "CallEvent", "end");
            Audio(cutsceneAnimGo, "cage_creak");
            var animScene = Add<AnimScene>(Obj("Cutscene"), ("cam", cutsceneCam), ("anim", cutsceneAnim), ("instalationObjects", new[] { cutsceneProps }));
            // AnimCallback sits on the animator's object and is given the AnimScene.
            Add<AnimCallback>(cutsceneAnimGo, ("animScene", animScene));
            var cage = Obj("Cage", null, new Vector3(-7, 0, -7));
            var comix = cage.AddComponent<ShowComixEnd>();
            // The cage controller takes the padlock and wire locks, in that order, along with the
            // code lock, the cage door, the cutscene, the comic end and the end scene name.
            Bind(cage, Add<CageDoorController>(cage, ("_locks", new List<LockController> { padlockLock, wiresLock }), ("_codeLock", codeLock),
                ("_door", cageDoor), ("_animScene", animScene), ("_showComixEnd", comix), ("_endSceneName", ComicsEnd)));

            // The hiding place.
            var wardrobe = Obj("Wardrobe", null, new Vector3(-8, 0, 3));
            // The wardrobe is only a trigger. Its camera faces +x, the side where the front, death
            // and kill places lie at 1.2, 0.6 and 1.4 m.
            Box(wardrobe, new Vector3(0, 1, 0), new Vector3(1.6f, 2, 1.6f), true);
            var wardrobeCam = Cam("WardrobeCamera", wardrobe.transform, new Vector3(0, 1.5f, 0), new Vector3(0, 90, 0));
            // The wardrobe camera gets its own listener and flare layer, like the player camera.
            wardrobeCam.gameObject.AddComponent<AudioListener>();
            wardrobeCam.gameObject.AddComponent<FlareLayer>();
            Add<HiddingPlaceScript>(wardrobe, ("_camera", wardrobeCam), ("_canMoveCamera", true),
                ("_motherPatrolPosition", Obj("WardrobeFront", wardrobe.transform, new Vector3(1.2f, 0, 0)).transform),
                ("_playerDeadPlace", Obj("WardrobeDeadPlace", wardrobe.transform, new Vector3(0.6f, 0, 0)).transform),
                ("_motherKillPlayerPlace", Obj("WardrobeKillPlace", wardrobe.transform, new Vector3(1.4f, 0, 0)).transform));

            // Scene components.
            var cellarLight = Obj("CellarLight", null, null, null, false);
            var cellar = Obj("CellarZone", null, new Vector3(5, 1, 3));
            Box(cellar, Vector3.zero, new Vector3(2, 2, 2), true);
            Add<TriggerShowWhenInside>(cellar, ("target", player), ("controllable", cellarLight));
            Add<SavableGameObject>(Obj("Curtain", null, new Vector3(-9.8f, 1.5f, 0)), ("saveName", "curtain"));
            // The barricade is marked hidden for the ghost and easy difficulties.
            Add<EnableForDifficulty>(Obj("Barricade", null, new Vector3(9, 0, 9)), ("showForGhost", false), ("showForEasy", false));

            // The canvas is built last, from the player controller and the key hint.
            GardenUi(playerController, hint);
        }
    }
}

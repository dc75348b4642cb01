// Persistence and the scene components; the rules of persist managers, buttons, doors and orders.
using System.Collections.Generic;
using System.Linq;
using Host;
using Managers;
using Misc;
using Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class SceneTests : GameTest
    {
        /// <summary>
        /// Manager returns the persist manager resolved for an id. Tests compare these instances
        /// with Assert.Same to tell whether a manager survived a scene load.
        /// </summary>
        static IPersistManager Manager(string id) => G.Project.ResolveId<IPersistManager>(id);

        static void Reload(string scene)
        {
            // One frame is advanced after loading, so assertions see the scene after a frame has
            // run.
            Engine.LoadScene(scene);
            GameHost.Frames(1);
        }

        [Fact]
        public void Held_item_is_kept_under_inHands_across_a_reload_cleared_on_drop_and_by_Play()
        {
            G.Load(Scenes.Garden, 0);
            G.Hold("Screwdriver");
            // Holding stores the item's name under the inHands key of the global manager's scene
            // context. After a reload, the hands must hold the same named item again.
            Assert.Equal("Screwdriver", Manager("GlobalPersistManager").GetSceneContext("inHands"));
            Reload(Scenes.Garden);
            Assert.Equal("Screwdriver", G.Hands.Item?.name);
            G.Run("click DropBtn");
            // Dropping sets the inHands key back to null.
            Assert.Null(Manager("GlobalPersistManager").GetSceneContext("inHands"));
            G.Put(Vector3.zero);
            G.Hold("Screwdriver");
            // Returning to the menu and starting Play anew must begin with empty hands, even
            // though an item was held when leaving.
            G.Run("click MenuBtn", "click GotoMenuBtn", "click PlayMenuBtn", "click PlayBtn");
            Assert.Null(G.Hands.Item);
        }

        [Fact]
        public void Scene_persist_manager_is_one_per_scene_and_loads_saved_state_back_on_the_next_visit()
        {
            G.Load(Scenes.Garden);
            var garden = Manager("ScenePersistManager");
            // The scene manager is one instance per scene. It is the same object on a repeated
            // lookup and after reloading Garden, but a new one after loading Menu.
            Assert.Same(garden, Manager("ScenePersistManager"));
            // codes snapshots every code lock combination, with the digits of each combination
            // joined and the combinations separated by spaces.
            var codes = string.Join(" ", CodeLock.inst.combinations.Select(c => string.Concat(c.code)));
            // The Panel's rigidbody is made non-kinematic and an item is held. Both changes must
            // come back after the save and reload.
            G.C<Rigidbody>("Panel").isKinematic = false;
            G.Hold("Screwdriver");
            garden.Save();
            // Random is reseeded before the reload, so matching codes afterwards point to the
            // saved state being loaded rather than to a repeat of the same random draw.
            UnityEngine.Random.InitState(99);
            Reload(Scenes.Garden);
            Assert.Same(garden, Manager("ScenePersistManager"));
            Assert.False(G.C<Rigidbody>("Panel").isKinematic);
            Assert.Equal("Screwdriver", G.Hands.Item?.name);
            Assert.Equal(codes, string.Join(" ", CodeLock.inst.combinations.Select(c => string.Concat(c.code))));
            Reload(Scenes.Menu);
            Assert.NotSame(garden, Manager("ScenePersistManager"));
        }

        [Fact]
        public void Random_item_is_placed_once_on_one_of_its_spots()
        {
            G.Load(Scenes.Garden, 0);
            var cutters = G.O("Cutters").transform;
            var spots = new[] { "CuttersSpotA", "CuttersSpotB", "CuttersSpotC" }.Select(n => G.O(n).transform.position).ToList();
            // Cutters must sit within 0.05 of one of its three spots.
            Assert.Contains(spots, s => Vector3.Distance(s, cutters.position) < 0.05f);
            var at = cutters.position;
            // Calling SetPlaces again under five different seeds must leave Cutters where it
            // already is, so placement happens only once.
            for (int seed = 0; seed < 5; seed++)
            {
                UnityEngine.Random.InitState(seed);
                G.C<RandomPlacement>("RandomPlacement").SetPlaces();
            }
            Assert.Equal(at, cutters.position);
        }

        [Fact]
        public void Music_object_stays_single_from_menu_to_garden_and_back()
        {
            G.Load(Scenes.Menu, 0);
            var music = Music.inst;
            // The round trip goes from the menu into Play, through the in-game menu and back to
            // the menu. Afterwards exactly one object carrying Music must exist, and it must be
            // the same instance as at the start.
            G.Run("click PlayMenuBtn", "click PlayBtn", "click MenuBtn", "click GotoMenuBtn");
            Assert.Equal(Scenes.Menu, SceneManager.GetActiveScene().name);
            Assert.Single(Engine.AllObjects, g => g.GetComponent<Music>() != null);
            Assert.Same(music, Music.inst);
        }

        [Theory]
        [InlineData(1, false)]
        [InlineData(2, true)]
        public void Easy_hides_the_code_lock_counting_it_open_and_the_objects_kept_for_harder_levels(int level, bool shown)
        {
            G.Load(Scenes.Garden, level);
            // Level 1 hides Barricade and CodeLock and counts the lock as open, while level 2
            // shows both with the lock closed. The tuple lets one assertion report all three
            // values.
            Assert.Equal((shown, shown, !shown), (G.Shown("Barricade"), G.Shown("CodeLock"), G.C<CodeLock>("CodeLock").isOpen));
        }

        [Fact]
        public void Scene_triggers_light_the_cellar_open_the_entrance_set_her_floor_and_the_fps_counter_runs()
        {
            G.Load(Scenes.Garden, 0);
            G.Put(G.O("CellarZone").transform.position + Vector3.down);
            // Standing in CellarZone lights the cellar, and moving to the origin turns the light
            // off again.
            Assert.True(G.Shown("CellarLight"));
            G.Put(Vector3.zero);
            Assert.False(G.Shown("CellarLight"));
            G.Put(G.O("EntranceSpace").transform.position + Vector3.down);
            Assert.True(G.C<DoorScript>("EntranceDoor").IsOpen);
            // Mother is placed at each floor trigger for two frames and then moved away for two
            // more. Its Location must still be that trigger's floor, so leaving a trigger does not
            // reset the floor. Going to the second floor first and then the first floor proves the
            // value really changes.
            foreach (var (trigger, floor) in new[] { ("SecondFloorTrigger", Location.SecondFloor), ("FirstFloorTrigger", Location.FirstFloor) })
            {
                G.Mother.transform.position = G.O(trigger).transform.position + Vector3.down;
                GameHost.Frames(2);
                G.Mother.transform.position = Vector3.zero;
                GameHost.Frames(2);
                Assert.Equal(floor, G.Mother.Location);
            }
            G.Run("wait 1.1");
            // After just over a second, the FPS text must read fps followed by a positive integer
            // with no leading zero.
            Assert.Matches("^fps: [1-9][0-9]*$", G.C<Text>("FPS").text);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Leaving_an_item_hides_temporary_buttons_but_not_mandatory_ones_nor_those_for_a_held_item(bool holding)
        {
            G.Load(Scenes.Garden, 0);
            if (holding) G.Hold("Screwdriver");
            G.Put(G.O("Pot").transform.position + new Vector3(-0.5f, -0.95f, 0));
            Assert.True(G.Shown("PickUpBtn"));
            G.Put(Vector3.zero);
            Assert.False(G.Shown("PickUpBtn"));
            Assert.True(G.Shown("WalkingModeBtn") && G.Shown("PauseBtn"));
            // Walking away from the pot hides PickUpBtn, while WalkingModeBtn and PauseBtn stay.
            // DropBtn and ActionBtn follow only whether an item is held, which is why the theory
            // runs both cases.
            Assert.Equal((holding, holding), (G.Shown("DropBtn"), G.Shown("ActionBtn")));
        }

        [Theory]
        [InlineData(0.5f, 90)]
        [InlineData(-0.5f, -90)]
        public void Door_swings_open_in_one_second_to_the_side_given_by_the_player_and_closes_back(float dx, float angle)
        {
            G.Load(Scenes.Garden, 0);
            var door = G.C<DoorScript>("KitchenDoor").transform;
            // dx picks the side of the door's parent the player stands on. +0.5 must swing the
            // door to +90 degrees, and -0.5 to -90.
            G.Put(door.parent.position + new Vector3(dx, 0, 0.7f));
            // DeltaAngle maps localEulerAngles.y from 0..360 into -180..180, so an opening to -90
            // reads as -90 and not as 270.
            float Angle() => Mathf.DeltaAngle(0, door.localEulerAngles.y);
            G.Run("click DoorBtn", "wait 0.5");
            // Half a second in, the door must be about half open. Angle*2/angle must fall between
            // 0.85 and 1.2; for example, 45 of 90 gives 1.0.
            Assert.InRange(Angle() * 2 / angle, 0.85f, 1.2f);
            G.Run("wait 0.5");
            Assert.Equal(angle, Angle(), 1);
            // After closing, the door must be back at 0 within one second.
            door.GetComponent<DoorScript>().CloseDoor();
            G.Run("wait 1");
            Assert.Equal(0, Angle(), 1);
        }

        [Theory]
        [InlineData(0, 1)]
        [InlineData(2, 5)]
        public void NonRepeatOrder_gives_each_value_once_a_round_and_never_the_same_twice_running(int min, int max)
        {
            // The fixed seed keeps the generated sequence repeatable.
            UnityEngine.Random.InitState(3);
            var order = new NonRepeatOrder(min, max);
            var values = new List<int>();
            // Twenty rounds of OrderLength values are collected, each read with Get and then
            // advanced with Next.
            for (int i = 0; i < 20 * order.OrderLength(); i++) { values.Add(order.Get()); order.Next(); }
            // Each chunk must be a permutation of min..max; for example, 2..5 gives 2, 3, 4 and 5
            // in some order. This only holds if OrderLength equals max - min + 1.
            foreach (var round in values.Chunk(order.OrderLength())) Assert.Equal(Enumerable.Range(min, max - min + 1), round.OrderBy(v => v));
            // Adjacent values must differ across the whole list, round boundaries included. For
            // 0..1 this forces a strict alternation such as 0,1,0,1.
            Assert.All(values.Zip(values.Skip(1)), pair => Assert.NotEqual(pair.First, pair.Second));
        }
    }
}

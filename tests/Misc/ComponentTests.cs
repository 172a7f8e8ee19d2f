/*
 * Covers several MonoBehaviour components: the trigger and collision listeners, the service
 * manager's dependency loading, the dice animator, the mahjong tile renderer and the Lua debug
 * helper. The service tests add services to new GameObjects and step the Player a few times. They
 * then set the dependency's IsLoaded and step again to see the dependents finish. The Player is
 * reset before and after every test, and DependentService.Needs is restored in Dispose, because
 * both are static and shared between tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Blaze.MonoEventListeners;
using Blaze.Service;
using IXSAVEX.MahjongGames;
using IXSAVEX.UI;
using UnityEngine;
using Xunit;

namespace Tests.Misc
{
    /// <summary>
    /// Marker interface with no members; services are registered and looked up by types like this
    /// one.
    /// </summary>
    public interface IDependencyService
    {
    }

    public interface IDependentService
    {
    }

    public interface IUnresolvableService
    {
    }

    /// <summary>
    /// Registered for IDependencyService through the attribute. Because it is an IAsyncService, its
    /// settable IsLoaded lets a test decide when it has finished loading.
    /// </summary>
    [Service(typeof(IDependencyService))]
    public class DependencyService : SRServiceBase<IDependencyService>, IDependencyService, IAsyncService
    {
        public bool IsLoaded { get; set; }
    }

    public class DependentService : SRDependencyServiceBase<IDependentService>, IDependentService
    {
        /// <summary>
        /// Static so a test can swap in other dependencies before adding the component; Dispose
        /// puts the default list back.
        /// </summary>
        public static Type[] Needs = { typeof(DependencyService) };
        /// <summary>
        /// Counts OnLoaded calls so a test can check that loading completes exactly once.
        /// </summary>
        public int LoadedCount;

        protected override Type[] Dependencies => Needs;

        protected override void OnLoaded()
        {
            LoadedCount++;
        }
    }

    public class ComponentTests : IDisposable
    {
        public ComponentTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
            DependentService.Needs = new[] { typeof(DependencyService) };
        }

        [Fact]
        public void ListenersRaiseTheirEventOnTheMatchingMessage()
        {
            var go = new GameObject("listener");
            var trigger = go.AddComponent<Trigger>();
            var collision = go.AddComponent<Blaze.MonoEventListeners.Collision>();
            // other is the collider sent with OnTriggerEnter; contact is the collision sent with
            // OnCollisionStay.
            var other = new GameObject("other").AddComponent<Collider>();
            var contact = new UnityEngine.Collision();
            GameObject sender = null;
            Collider entered = null;
            UnityEngine.Collision stayed = null;
            trigger.OnTriggerEnterEvent += (g, c) => { sender = g; entered = c; };
            collision.OnCollisionStayEvent += (g, c) => stayed = c;
            // SendMessage calls the handler by name, so each listener must raise its event with
            // the sending GameObject and the passed argument.
            go.SendMessage("OnTriggerEnter", other);
            go.SendMessage("OnCollisionStay", contact);
            Assert.Same(go, sender);
            Assert.Same(other, entered);
            Assert.Same(contact, stayed);
        }

        [Fact]
        public void DependentServiceLoadsAfterItsDependency()
        {
            var before = SRServiceManager.LoadingCount;
            var service = new GameObject("dependent").AddComponent<DependentService>();
            // After these steps the dependency exists but reports IsLoaded false, so the dependent
            // must still be waiting for it.
            Player.Run(3);
            var dependency = (DependencyService)SRServiceManager.GetService(typeof(IDependencyService));
            Assert.NotNull(dependency);
            Assert.False(service.IsLoaded);
            // While it waits, the dependent counts as one loading service. The count drops back to
            // before once it has loaded.
            Assert.Equal(before + 1, SRServiceManager.LoadingCount);
            dependency.IsLoaded = true;
            Player.Run(2);
            Assert.True(service.IsLoaded);
            // OnLoaded ran exactly once, even though the Player kept stepping after the dependency
            // finished.
            Assert.Equal(1, service.LoadedCount);
            Assert.Equal(before, SRServiceManager.LoadingCount);
            Assert.Same(service, SRServiceManager.GetService(typeof(IDependentService)));
        }

        [Fact]
        public void AServiceClassIsFoundThroughItsServiceAttribute()
        {
            // The test creates no instance here: the manager finds DependencyService for the
            // interface through its Service attribute.
            Assert.IsType<DependencyService>(SRServiceManager.GetService(typeof(IDependencyService)));
        }

        [Fact]
        public void AnAsyncDependencyStillLoadingIsWaitedForByEveryDependent()
        {
            var hall = new GameObject("hall").AddComponent<DependentService>();
            var bank = new GameObject("bank").AddComponent<DependentService>();
            Player.Run(3);
            Assert.False(hall.IsLoaded);
            Assert.False(bank.IsLoaded);
            ((DependencyService)SRServiceManager.GetService(typeof(IDependencyService))).IsLoaded = true;
            Player.Run(2);
            Assert.True(hall.IsLoaded && bank.IsLoaded);
        }

        [Fact]
        public void AnUnresolvableDependencyDisablesTheServiceAndEndsItsLoading()
        {
            var before = SRServiceManager.LoadingCount;
            // No class is registered for this interface, so resolving the dependency fails.
            DependentService.Needs = new[] { typeof(IUnresolvableService) };
            var service = new GameObject("dependent").AddComponent<DependentService>();
            Player.Run(2);
            Assert.False(service.IsLoaded);
            Assert.False(service.enabled);
            // A failed resolve must not leave the service counted as loading; otherwise
            // LoadingCount would stay above before.
            Assert.Equal(before, SRServiceManager.LoadingCount);
            Assert.Contains(Debug.Lines, l => l.Contains("Could not resolve dependency (IUnresolvableService)"));
        }

        [Fact]
        public void DiceAnimatorRunsTheCallbackOfARollStartedByTheLastOne()
        {
            var go = new GameObject("dice");
            go.AddComponent<Animator>();
            var dice = go.AddComponent<DiceAnimator>();
            int second = 0;
            // Trace: the first OnDiceEnd ends roll 1 and runs its callback, which starts roll 2.
            // The second OnDiceEnd ends roll 2 and raises second to 1. The third finds no roll
            // waiting, so second stays 1.
            dice.Play(1, () => dice.Play(2, () => second++));
            dice.OnDiceEnd();
            dice.OnDiceEnd();
            dice.OnDiceEnd();
            Assert.Equal(1, second);
        }

        [Fact]
        public void ATintedMahjongTileFollowsTheGroupsLights()
        {
            var lights = new GameObject("lights");
            new GameObject("second light").transform.SetParent(lights.transform, false);
            var light = lights.AddComponent<VirtualLightGroup>();
            light.Template = new Material(Shader.Find("Mahjong"));
            // The template's grey tint must not reach the tile, which sets its own red Tint.
            light.Template.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 1));
            var tile = new GameObject("tile");
            var renderer = tile.AddComponent<MeshRenderer>();
            var mahjong = tile.AddComponent<MahjongRenderer>();
            mahjong.VirtualLightGroup = light;
            mahjong.Tint = new Color(1, 0, 0, 1);
            // One frame runs before the light moves, so the next frame has to pick up the new
            // position.
            Player.Frame();

            light.transform.position = new Vector3(1, 2, 3);
            Player.Frame();
            // The light group's position is written into _LightDir with w set to 0.
            Assert.Equal(new Vector4(1, 2, 3, 0), renderer.sharedMaterial.GetVector("_LightDir"));
            Assert.Equal(new Color(1, 0, 0, 1), renderer.sharedMaterial.GetColor("_Tint"));
            // The tile's material is not the group's material, which is why the tile's tint can
            // differ from the template's.
            Assert.NotSame(light.Material, renderer.sharedMaterial);
        }

        [Fact]
        public void LuaDebugToolListsTheElementsOfArraysAndListsAndThePropertiesOfOtherGenerics()
        {
            // The null element reports a type of " ", and only the List element is flagged
            // isValue.
            var array = LuaDebugTool.getUserDataInfo(new object[] { 3, null, new List<int>() });
            Assert.Equal(new[] { "System.Int32", " ", "System.Collections.Generic.List`1[System.Int32]" }, array.Select(v => v.valueType));
            Assert.Equal(new[] { false, false, true }, array.Select(v => v.isValue));
            var list = LuaDebugTool.getUserDataInfo(new List<string> { "a", null });
            // A null list element is shown as "Null".
            Assert.Equal(new[] { "a", "Null" }, list.Select(v => v.valueStr));
            var dictionary = LuaDebugTool.getUserDataInfo(new Dictionary<string, int> { { "a", 1 } });
            // A dictionary is neither an array nor a list, so its properties are listed instead,
            // here Count with the value "1".
            Assert.Contains(dictionary, v => v.name == "Count" && v.valueStr == "1");
        }
    }
}

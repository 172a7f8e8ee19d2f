/*
 * Exercises UI components through xUnit facts that build small GameObject hierarchies in code,
 * drive them with ExecuteEvents pointer calls or Player frame steps, and assert on the resulting
 * transforms, colours, text and textures. Most facts share three helpers. UI makes a RectTransform
 * object, Pointer builds the event data, and Drag replays a whole drag gesture in the order an
 * input module raises it. The constructor and Dispose both call Player.Reset, and Dispose also
 * writes back the screen size captured in the fields, so a fact that assigns Screen.width or
 * Screen.height does not carry it into the next fact.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Assets.Scripts.Utility.Text;
using Blaze.FX;
using Blaze.UI;
using DG.Tweening;
using Fenralia.Hall.UI;
using IXSAVEX.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests.UI
{
    public class UIComponentTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every fact, so these initialisers read the screen size
        /// before each fact body runs, and Dispose can restore whatever the fact assigned.
        /// </summary>
        private readonly int mScreenWidth = Screen.width, mScreenHeight = Screen.height;

        public UIComponentTests()
        {
            Player.Reset();
        }

        public void Dispose()
        {
            Player.Reset();
            // Restoring the size matters for UIScalerFollowsTheScreenUntilDestroyed and the
            // ScreenBlurStaticEffect fact, which both assign the screen size.
            Screen.width = mScreenWidth;
            Screen.height = mScreenHeight;
        }

        /// <summary>
        /// Creates the object with a RectTransform from the start, which the UI components need.
        /// Passing false to SetParent keeps the local position, rotation and scale instead of
        /// preserving world placement, so the child sits at its defaults relative to the parent.
        /// </summary>
        private static GameObject UI(string name, Transform parent = null)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null)
            {
                go.transform.SetParent(parent, false);
            }
            return go;
        }

        /// <summary>
        /// Binds the data to the current EventSystem. Position is the screen point and delta is the
        /// movement since the previous event, which drag handlers read to move content. With no dx
        /// or dy the delta is zero, as for a press or release.
        /// </summary>
        private static PointerEventData Pointer(float x, float y, float dx = 0, float dy = 0)
        {
            return new PointerEventData(EventSystem.current) { position = new Vector2(x, y), delta = new Vector2(dx, dy) };
        }

        /// <summary>
        /// Sends initializePotentialDrag and begin at from, one drag step that carries the whole
        /// delta, then end at from plus delta. For from (100,100) and delta (0,250), the drag event
        /// lands at (100,350) with delta (0,250). No frame runs between the four events.
        /// </summary>
        private static void Drag(GameObject target, Vector2 from, Vector2 delta)
        {
            ExecuteEvents.Execute(target, Pointer(from.x, from.y), ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(target, Pointer(from.x, from.y), ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(target, Pointer(from.x + delta.x, from.y + delta.y, delta.x, delta.y), ExecuteEvents.dragHandler);
            ExecuteEvents.Execute(target, Pointer(from.x + delta.x, from.y + delta.y), ExecuteEvents.endDragHandler);
        }

        [Fact]
        public void ButtonStyle2ShrinksWhilePressedAndClicksOnRelease()
        {
            var go = UI("Button");
            var button = go.AddComponent<Button>();
            var image = go.AddComponent<Image>();
            go.AddComponent<ButtonStyle2>();
            int clicks = 0;
            button.onClick.AddListener(() => clicks++);
            // One frame runs before the first press so the components have passed their first
            // frame before they receive pointer events.
            Player.Frame();

            // While pressed, the button must scale to 0.95 and tint to 143 out of 255 grey.
            // Releasing at the press point restores scale 1 and white and raises exactly one
            // click.
            ExecuteEvents.Execute(go, Pointer(10, 10), ExecuteEvents.pointerDownHandler);
            Assert.Equal(0.95f, go.transform.localScale.x, 4);
            Assert.Equal((Color)new Color32(143, 143, 143, 255), image.color);

            ExecuteEvents.Execute(go, Pointer(10, 10), ExecuteEvents.pointerUpHandler);
            Assert.Equal(1f, go.transform.localScale.x, 4);
            Assert.Equal(Color.white, image.color);
            Assert.Equal(1, clicks);

            // Released elsewhere: no click.
            ExecuteEvents.Execute(go, Pointer(10, 10), ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(go, Pointer(40, 10), ExecuteEvents.pointerUpHandler);
            Assert.Equal(1, clicks);
        }

        [Fact]
        public void PressGroupForwardsASlideOverEveryChildButton()
        {
            var root = UI("Group");
            var buttons = new List<GameObject>();
            for (int i = 0; i < 3; i++)
            {
                var b = UI("Key" + i, root.transform);
                b.AddComponent<PressButton>();
                buttons.Add(b);
            }
            var group = root.AddComponent<PressGroup>();
            var entered = new List<GameObject>();
            group.OnEnterCallback = entered.Add;

            // Holding the press on the first key and entering the other two must report all three
            // keys once, in order. The pressed key itself counts as entered. The enter on the
            // first key after the release must not add a fourth entry.
            ExecuteEvents.Execute(buttons[0], Pointer(0, 0), ExecuteEvents.pointerDownHandler);
            ExecuteEvents.Execute(buttons[1], Pointer(50, 0), ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(buttons[2], Pointer(100, 0), ExecuteEvents.pointerEnterHandler);
            ExecuteEvents.Execute(buttons[2], Pointer(100, 0), ExecuteEvents.pointerUpHandler);
            ExecuteEvents.Execute(buttons[0], Pointer(0, 0), ExecuteEvents.pointerEnterHandler);

            Assert.Equal(buttons, entered);
        }

        /// <summary>
        /// Handler for the loop scroll rect. It hands out cells from the stack of returned ones
        /// before making new ones, and counts creations and returns so facts can check that
        /// recycling keeps the number of cells bounded. Each new cell asks for a preferred height
        /// of 100.
        /// </summary>
        private class CellPool : ILoopScrollRectHandler
        {
            public readonly Stack<RectTransform> Free = new Stack<RectTransform>();
            public int Created;
            public int Returned;

            public RectTransform OnScrollCellGet(int index)
            {
                // Reused cells must be reactivated here because OnScrollCellPut deactivates them.
                if (Free.Count > 0)
                {
                    var reused = Free.Pop();
                    reused.gameObject.SetActive(true);
                    return reused;
                }
                Created++;
                var go = UI("Cell");
                go.AddComponent<LayoutElement>().preferredHeight = 100;
                return (RectTransform)go.transform;
            }

            public void OnScrollCellPut(RectTransform cell)
            {
                Returned++;
                cell.gameObject.SetActive(false);
                Free.Push(cell);
            }

            public void OnScrollCellUpdate(RectTransform cell, int index)
            {
                // Naming each cell after its index lets the facts read which item a cell shows
                // from its name.
                cell.name = index.ToString();
            }
        }

        [Fact]
        public void LoopVerticalScrollRectFillsItsViewportAndRecyclesCells()
        {
            var root = UI("List");
            // The object stays inactive while the content, handler and totalCount are assigned, so
            // the scroll rect is enabled only once everything it needs is set.
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(200, 300);
            var content = (RectTransform)UI("Content", root.transform).transform;
            content.anchorMin = new Vector2(0, 1);
            content.anchorMax = new Vector2(1, 1);
            var scroll = root.AddComponent<LoopVerticalScrollRect>();
            scroll.content = content;
            scroll.inertia = false;
            var pool = new CellPool();
            scroll.handler = pool;
            scroll.totalCount = 50;
            root.SetActive(true);

            // A 300-high viewport with 100-high cells fits three cells. RefillCells(0) must
            // therefore yield items 0, 1 and 2, with the second cell one cell height down at y
            // -100.
            scroll.RefillCells(0);
            Assert.Equal(3, scroll.cells.Count);
            Assert.Equal(new[] { "0", "1", "2" }, Array.ConvertAll(new List<RectTransform>(scroll.cells).ToArray(), c => c.name));
            Assert.Equal(-100f, scroll.cells[1].anchoredPosition.y, 3);

            // Dragging up by 250 pushes about two and a half cells out of the top of the view.
            // Cells at the start go back to the pool and firstItemIndex advances, and the cells
            // left must still carry consecutive indices from firstItemIndex.
            Drag(root, new Vector2(100, 100), new Vector2(0, 250));
            Assert.True(scroll.firstItemIndex > 0);
            Assert.True(pool.Returned > 0);
            for (int i = 0; i < scroll.cells.Count; i++)
            {
                Assert.Equal((scroll.firstItemIndex + i).ToString(), scroll.cells[i].name);
            }

            // Thirty drags of 300 add up to 9000, far past the 5000 that fifty cells span, so the
            // list must end clamped with one frame after each drag.
            for (int i = 0; i < 30; i++)
            {
                Drag(root, new Vector2(100, 100), new Vector2(0, 300));
                Player.Frame();
            }
            // Item 49 must end up as the last cell. The check below expects the content offset
            // plus the height of the cells scrolled out to equal 5000 - 300 = 4700. At most eight
            // cells may ever be created for a three-cell viewport.
            Assert.Equal("49", scroll.cells[scroll.cells.Count - 1].name);
            Assert.True(pool.Created <= 8, "cells made: " + pool.Created);
            // Clamped at the end: the last cell's bottom sits on the viewport's bottom.
            Assert.Equal(50 * 100f - 300f, content.anchoredPosition.y + scroll.firstItemIndex * 100f, 2);
        }

        [Fact]
        public void LoopScrollRectDoesNotFlingAfterADragHeldStill()
        {
            var root = UI("List");
            root.SetActive(false);
            ((RectTransform)root.transform).sizeDelta = new Vector2(200, 300);
            var scroll = root.AddComponent<LoopVerticalScrollRect>();
            scroll.content = (RectTransform)UI("Content", root.transform).transform;
            scroll.handler = new CellPool();
            scroll.totalCount = 50;
            root.SetActive(true);
            scroll.RefillCells(0);
            Player.Frame();

            // The drag moves 30, then the pointer is held still for 60 frames before release.
            // After 120 more frames the content must still be at 30, so the speed of the early
            // move must not carry on after the release. Because 30 is less than one cell,
            // firstItemIndex stays 0.
            ExecuteEvents.Execute(root, Pointer(100, 100), ExecuteEvents.initializePotentialDrag);
            ExecuteEvents.Execute(root, Pointer(100, 100), ExecuteEvents.beginDragHandler);
            ExecuteEvents.Execute(root, Pointer(100, 130, 0, 30), ExecuteEvents.dragHandler);
            Player.Run(60);
            ExecuteEvents.Execute(root, Pointer(100, 130), ExecuteEvents.endDragHandler);
            Player.Run(120);

            Assert.Equal(0, scroll.firstItemIndex);
            Assert.Equal(30f, scroll.content.anchoredPosition.y, 1);
        }

        [Fact]
        public void SliderControlSetIndexBeforeAnyDragMovesToThatPage()
        {
            var root = UI("Pages");
            root.SetActive(false);
            var scroll = root.AddComponent<LoopVerticalScrollRect>();
            scroll.content = (RectTransform)UI("Content", root.transform).transform;
            scroll.horizontalScrollbar = UI("Bar").AddComponent<Scrollbar>();
            scroll.totalCount = 5;
            var slider = root.AddComponent<SliderControl>();
            root.SetActive(true);

            // With five pages, index 2 maps to 2 / (5 - 1) = 0.5 on the horizontal scrollbar. This
            // must hold even though no drag has set up the scroll yet.
            slider.SetIndex(2);
            Assert.Equal(0.5f, scroll.horizontalScrollbar.value, 4);
        }

        [Fact]
        public void CenterOnChildSettlesOnTheNearestCellAfterADrag()
        {
            var root = UI("Pages");
            root.SetActive(false);
            var content = UI("Content", root.transform);
            var grid = content.AddComponent<GridLayoutGroup>();
            grid.cellSize = new Vector2(200, 200);
            for (int i = 0; i < 5; i++)
            {
                UI("Page" + i, content.transform);
            }
            var scroll = root.AddComponent<ScrollRect>();
            scroll.content = (RectTransform)content.transform;
            scroll.vertical = false;
            var center = root.AddComponent<CenterOnChild>();
            // A linear curve makes the settle's progress proportional to elapsed time, so the
            // sample at 0.25 seconds must lie strictly between the drag position and the end.
            center.Curve = AnimationCurve.Linear(0, 0, 1, 1);
            root.SetActive(true);
            Player.Frame();

            // Five 200-wide pages sit in a scroll rect that only moves sideways. The drag leaves
            // the content at -250. After a further 0.55 seconds the content must sit exactly at
            // -400, with movementType left Unrestricted.
            Drag(root, new Vector2(500, 0), new Vector2(-250, 0));
            Assert.Equal(-250f, scroll.content.anchoredPosition.x, 3);
            Player.Frame(0.25f);
            Assert.InRange(scroll.content.anchoredPosition.x, -399f, -251f);
            Player.Frame(0.3f);

            Assert.Equal(new Vector2(-400, 0), scroll.content.anchoredPosition);
            Assert.Equal(ScrollRect.MovementType.Unrestricted, scroll.movementType);
        }

        [Fact]
        public void ResponsiveResizeFollowsTheWidthOfItsRect()
        {
            var root = UI("Panel");
            var rect = (RectTransform)root.transform;
            // At 900 the panel passes the 800 threshold, so the target gets width 200, and the
            // same value goes to the LayoutElement's preferredWidth. At 500 only the 0 threshold
            // applies, so the width drops to 100.
            rect.sizeDelta = new Vector2(900, 100);
            var target = UI("Target", root.transform);
            var layout = target.AddComponent<LayoutElement>();
            var resize = root.AddComponent<ResponsiveResize>();
            resize.Elements = new[]
            {
                new ResponsiveResize.Element
                {
                    Target = (RectTransform)target.transform,
                    SizeDefinitions = new[]
                    {
                        new ResponsiveResize.Element.SizeDefinition { ThresholdWidth = 0, ElementWidth = 100 },
                        new ResponsiveResize.Element.SizeDefinition { ThresholdWidth = 800, ElementWidth = 200 }
                    }
                }
            };
            Player.Frame();
            Assert.Equal(200f, ((RectTransform)target.transform).rect.width, 3);
            Assert.Equal(200f, layout.preferredWidth);

            rect.sizeDelta = new Vector2(500, 100);
            Player.Frame();
            Assert.Equal(100f, ((RectTransform)target.transform).rect.width, 3);
        }

        [Fact]
        public void UIScalerFollowsTheScreenUntilDestroyed()
        {
            var root = UI("Canvas");
            var scaler = root.AddComponent<CanvasScaler>();
            root.AddComponent<UIScaler>();
            Screen.width = 720;
            Screen.height = 1440;
            // After one frame the CanvasScaler's reference resolution must match the 720 by 1440
            // screen.
            Player.Frame();
            Assert.Equal(new Vector2(720, 1440), scaler.referenceResolution);

            UnityEngine.Object.Destroy(root);
            // Destroy takes effect at the end of the frame, so a frame runs before the screen
            // turns to 1440 by 720. The reference resolution must then keep the old value.
            Player.Frame();
            Screen.width = 1440;
            Screen.height = 720;
            Player.Frame();
            Assert.Equal(new Vector2(720, 1440), scaler.referenceResolution);
        }

        [Fact]
        public void ColorBlockerAndSpriteGroupTintTheirChildren()
        {
            var root = UI("Blocker");
            var image = UI("Image", root.transform).AddComponent<Image>();
            image.color = new Color(1, 0.5f, 0.5f, 1);
            var text = UI("Label", root.transform);
            text.AddComponent<Text>();
            var gradient = text.AddComponent<Gradient>();
            gradient.topColor = Color.white;
            gradient.bottomColor = new Color(0, 0, 1, 1);
            var blocker = root.AddComponent<ColorBlocker>();
            Player.Frame();

            // BlockColor multiplies into each child's colour. The image's (1, 0.5, 0.5) times 0.5
            // becomes (0.5, 0.25, 0.25). The Gradient's white top becomes grey and its blue bottom
            // becomes (0, 0, 0.5), while alpha 1 stays 1.
            blocker.BlockColor = new Color(0.5f, 0.5f, 0.5f, 1);
            Assert.Equal(new Color(0.5f, 0.25f, 0.25f, 1), image.color);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), gradient.topColor);
            Assert.Equal(new Color(0, 0, 0.5f, 1), gradient.bottomColor);

            // An Image added after the colour was set must pick it up on the next frame, so white
            // times 0.5 gives grey.
            var late = UI("Late", root.transform).AddComponent<Image>();
            Player.Frame();
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), late.color);

            var sprites = new GameObject("Sprites");
            var child = new GameObject("Sprite");
            child.transform.SetParent(sprites.transform, false);
            var renderer = child.AddComponent<SpriteRenderer>();
            renderer.color = new Color(1, 1, 1, 0.5f);
            var group = sprites.AddComponent<SpriteGroup>();
            // SpriteGroup multiplies its Color into child SpriteRenderers. Black over (1,1,1,0.5)
            // gives (0,0,0,0.5). Switching to red then gives (1,0,0,0.5) rather than black, so
            // each tint is computed from the child's first colour, not from the already tinted
            // one.
            group.Color = Color.black;
            Player.Frame();
            Assert.Equal(new Color(0, 0, 0, 0.5f), renderer.color);
            group.Color = new Color(1, 0, 0, 1);
            Player.Frame();
            Assert.Equal(new Color(1, 0, 0, 0.5f), renderer.color);
        }

        [Fact]
        public void SpriteGroupPassesOverAChildDestroyedWhileEnabled()
        {
            var sprites = new GameObject("Sprites");
            var gone = new GameObject("Gone").AddComponent<SpriteRenderer>();
            gone.transform.SetParent(sprites.transform, false);
            var kept = new GameObject("Kept").AddComponent<SpriteRenderer>();
            kept.transform.SetParent(sprites.transform, false);
            var group = sprites.AddComponent<SpriteGroup>();
            // The child is destroyed after the group is added, and the frame lets the destruction
            // take effect. The next recolour must skip the destroyed renderer without throwing and
            // still tint the remaining one.
            UnityEngine.Object.Destroy(gone.gameObject);
            Player.Frame();

            group.Color = new Color(0.5f, 0.5f, 0.5f, 1);
            Player.Frame();
            Assert.Equal(Color.white, gone.color);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), kept.color);
        }

        [Fact]
        public void NumberScrollEffectShowsTweenedNumbersAndEndsOnTheTarget()
        {
            var text = UI("Score").AddComponent<Text>();
            var tween = text.DONumberScroll(null, 0, 100, 1f);
            var shown = new List<float>();
            // Six steps of 0.25 seconds cover 1.5 seconds, past the 1-second tween. The first
            // sample must lie strictly between the ends and the second must be larger. The text
            // must finish at exactly 100 with the tween stopped.
            for (int i = 0; i < 6; i++)
            {
                Player.Frame(0.25f);
                // Parsing with the invariant culture keeps the check independent of the machine's
                // decimal separator.
                shown.Add(float.Parse(text.text, System.Globalization.CultureInfo.InvariantCulture));
            }

            Assert.InRange(shown[0], 1f, 99f);
            Assert.True(shown[1] > shown[0]);
            Assert.Equal("100", text.text);
            Assert.False(tween.IsPlaying());

            // Disabled mid-play: jumps to the target at once.
            text.DONumberScroll(n => n.ToString("0") + " pts", 100, 500, 1f);
            Player.Frame(0.25f);
            text.gameObject.SetActive(false);
            Assert.Equal("500 pts", text.text);
        }

        [Fact]
        public void StackBlurSpreadsABrightPixelEvenly()
        {
            var pixels = new Color32[7 * 7];
            for (int i = 0; i < pixels.Length; i++)
            {
                pixels[i] = new Color32(0, 0, 0, 255);
            }
            // A 7 by 7 black image gets one coloured pixel at row 3, column 3 (index 3 * 7 + 3 =
            // 24). The blur must spread it evenly left and right and up and down, leave the corner
            // black, keep green below red and keep blue at 0.
            pixels[3 * 7 + 3] = new Color32(255, 90, 0, 255);

            new StackBlur(7, 7, 2).Apply(pixels, 1);

            // 255 * 4 / 16 is 1020 / 16, which integer division truncates to 63. Green's 90 drops
            // to 22 the same way, which keeps it below red.
            var centre = pixels[3 * 7 + 3];
            Assert.InRange(centre.r, (byte)20, (byte)254);
            Assert.Equal(pixels[3 * 7 + 2].r, pixels[3 * 7 + 4].r);
            Assert.Equal(pixels[2 * 7 + 3].r, pixels[4 * 7 + 3].r);
            Assert.True(pixels[3 * 7 + 2].r > 0 && pixels[3 * 7 + 2].r < centre.r);
            Assert.True(centre.g < centre.r && centre.b == 0);
            Assert.Equal(0, pixels[0].r);
            // Radius 1 with weights 1-2-1 per axis: the centre keeps 4/16 of its value.
            Assert.Equal(255 * 4 / 16, centre.r);
        }

        [Fact]
        public void ScreenBlurGraphicShowsTheCapturedScreenAndCamerasKeepTheirTargets()
        {
            // The camera draws into its own render texture, so the fact can check that capturing
            // the screen leaves the camera's targetTexture as it was.
            var target = new RenderTexture(64, 64, 0);
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.targetTexture = target;
            // The stand-in's cameras draw nothing, so the screen is what the render texture holds.
            ScreenBlurSource.Instance.Prewarm();
            var screen = ScreenBlurSource.Instance.BlurredScreen;
            var drawn = new Color32[screen.width * screen.height];
            // Every pixel of the blurred screen gets the same colour, so a blur cannot change it
            // and one pixel read back from the graphic must still have red 200.
            Array.Fill(drawn, new Color32(200, 100, 50, 255));
            screen.SetPixels32(drawn);

            var canvas = UI("Canvas");
            canvas.AddComponent<Canvas>();
            var blur = UI("Blur", canvas.transform).AddComponent<ScreenBlurGraphic>();
            Assert.Same(target, camera.targetTexture);
            var shown = new Texture2D(screen.width, screen.height, TextureFormat.RGB24, false);
            // ReadPixels copies from RenderTexture.active, so the graphic's texture is made active
            // for the read and cleared right after.
            RenderTexture.active = (RenderTexture)blur.mainTexture;
            shown.ReadPixels(new Rect(0, 0, screen.width, screen.height), 0, 0);
            RenderTexture.active = null;
            Assert.Equal(200, shown.GetPixels32()[0].r);
        }

        [Fact]
        public void ScreenBlurStaticEffectCapturesAtTheNewScreenSizeAndCamerasKeepTheirTargets()
        {
            var target = new RenderTexture(64, 64, 0);
            var camera = new GameObject("Camera").AddComponent<Camera>();
            camera.targetTexture = target;
            var go = new GameObject("Blur");
            go.AddComponent<MeshRenderer>();
            var effect = go.AddComponent<ScreenBlurStaticEffect>();
            effect.Material = new Material(Shader.Find("Unlit/Texture"));
            Player.Frame();
            Assert.Same(target, camera.targetTexture);

            // The effect is disabled, the screen changes to 1920 by 1080, and the effect is
            // enabled again, so it must capture again at the new size. The expected 240 by 135 is
            // an eighth of each side.
            go.SetActive(false);
            Player.Frame();
            Screen.width = 1920;
            Screen.height = 1080;
            go.SetActive(true);
            Player.Frame();
            Assert.Equal(240, effect.Material.mainTexture.width);
            Assert.Equal(135, effect.Material.mainTexture.height);
        }

        [Fact]
        public void AlphaMaskImageWithNoSpriteFillsItsRect()
        {
            var go = UI("Mask");
            ((RectTransform)go.transform).sizeDelta = new Vector2(100, 50);
            var image = go.AddComponent<AlphaMaskImage>();
            var vh = new VertexHelper();
            // The canvas calls OnPopulateMesh when it rebuilds the graphic.
            typeof(AlphaMaskImage).GetMethod("OnPopulateMesh", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(image, new object[] { vh });
            var v = new UIVertex();
            vh.PopulateUIVertex(ref v, 0);
            // With the default centred pivot, a 100 by 50 rect spans -50 to 50 across and -25 to
            // 25 up. Vertex 0 is the bottom-left corner and vertex 2 the top-right, so the quad
            // covers the whole rect.
            Assert.Equal(new Vector3(-50, -25, 0), v.position);
            vh.PopulateUIVertex(ref v, 2);
            Assert.Equal(new Vector3(50, 25, 0), v.position);
        }
    }
}

/*
 * Plays a grid of frames from one texture on a Renderer's material by scaling the texture to one
 * cell and stepping its offset on a coroutine. Start prepares the material and starts the loop,
 * OnEnable restarts it only once Start has set the material, and OnDisable stops it.
 */
using System.Collections;
using UnityEngine;

namespace Blaze.UI {
    public class AnimatedSpriteSheet : MonoBehaviour {
        public int FPS = 10;
        public int Column, Row;

        private int mIndex;
        private Material mMaterial;
        private Coroutine mCoroutine;

        private void OnDisable () {
            if (mCoroutine != null) {
                CoroutineManager.Stop(mCoroutine);
                mCoroutine = null;
            }
        }

        private void OnEnable () {
            if (mMaterial == null) {
                return;
            }
            mCoroutine = CoroutineManager.StartNew(run());
        }

        private IEnumerator run () {
            while (true) {
                ++mIndex;
                // Frames count row by row: with Column 4 and Row 2, index 5 is row 1, giving
                // offset x 0.25 and y 0, while row 0 sits at the top with y 0.5.
                mIndex %= Row * Column;
                int r = mIndex / Column;
                var offset = new Vector2((float) mIndex / Column - r, (float) (Row - r - 1) / Row);

                yield return YielderFactory.WaitForSeconds(1f / FPS);
                mMaterial.SetTextureOffset("_MainTex", offset);
            }
        }

        private void Start () {
            var renderer = GetComponent<Renderer>();
            if (renderer == null) {
                enabled = false;
                return;
            }
            mMaterial = renderer.material;

            var scale = new Vector2(1f / Column, 1f / Row);
            mMaterial.SetTextureScale("_MainTex", scale);

            mCoroutine = CoroutineManager.StartNew(run());
        }

        private void OnDestroy () {
            // Reading renderer.material made this instance, so it is released with the component.
            Destroy(mMaterial);
        }
    }
}

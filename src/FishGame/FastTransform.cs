/*
 * Keeps a fixed-size array of world matrices and uploads it to one material's _WorldMatrices
 * array. AddTransform and RemoveTransform edit the tracked list and reset every slot past its end
 * to a zero-scale matrix. Update copies each tracked transform's localToWorldMatrix into slots 0
 * to Count-1 in list order, then sends the whole array. The array is sized once in the
 * constructor, so the list has to stay within maxcount.
 */
using UnityEngine;
using System.Collections.Generic;
namespace FishGame
{
    public class FastTransform
    {
        static FastTransform()
        {
            // Zero scale collapses any mesh drawn with this matrix to one point at 10000 on each
            // axis, so unused slots show nothing.
            EmptyMatrix = Matrix4x4.TRS(new Vector3(10000, 10000, 10000), Quaternion.identity, Vector3.zero);
            Material_WorldID = Shader.PropertyToID("_WorldMatrices");
        }

        private Material _theMaterial;
        private Matrix4x4[] _worldM;
        private static Matrix4x4 EmptyMatrix;
        private static int Material_WorldID;
        private int _maxCount;
        private List<Transform>	inrendering = new List<Transform>();
        public FastTransform(Material theMaterial, int maxcount)
        {
            _theMaterial = theMaterial;
            _worldM = new Matrix4x4[maxcount];
            _maxCount = maxcount;
        }

        public void AddTransform(Transform transform)
        {
            inrendering.Add(transform);
            for (int i = inrendering.Count; i < _maxCount; i++)
            {
                _worldM[i] = EmptyMatrix;
            }

            transform.localPosition = new Vector3(-10000, -10000, -10000);

            Update();
        }

        public void RemoveTransform(Transform transform)
        {
            inrendering.Remove(transform);

            for (int i = inrendering.Count; i < _maxCount; i++)
            {
                _worldM[i] = EmptyMatrix;
            }
        }
        public void Update()
        {
            int count = 0;
            foreach (Transform transform in inrendering)
            {
                _worldM[count] = transform.localToWorldMatrix;
                count++;
            }

            _theMaterial.SetMatrixArray(Material_WorldID, _worldM);
        }


        public int Count()
        {
            return inrendering.Count;
        }
    }
}

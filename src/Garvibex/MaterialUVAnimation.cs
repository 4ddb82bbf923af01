/*
 * Scrolls the texture of the renderer's first shared material at a set speed per axis, in edit
 * mode as well as play mode; if the material is missing, it is looked up again on each fixed step
 * until found.
 */
using UnityEngine;

namespace Garvibex
{
    [ExecuteInEditMode]
    public class MaterialUVAnimation : MonoBehaviour
    {
        /** X轴上的UV流动速度*/
        public float m_XSpeed = 0f;
        /** Y轴上的UV流动速度*/
        public float m_YSpeed = 0f;

        /** 材质球（用到Shader）*/
        private Material m_Mat;

        /** 渲染器*/
        private Renderer m_Render;

        void Start()
        {
            InitMat();
        }

        void FixedUpdate()
        {
            if (m_Mat != null)
            {
                // Time times speed is wrapped by % 1, so 2.5 s at speed 0.3 gives an offset of
                // 0.75.
                float offsetX = Time.time * m_XSpeed % 1;
                float offsetY = Time.time * m_YSpeed % 1;

                m_Mat.mainTextureOffset = new Vector2(offsetX, offsetY);
            }
            else
            {
                InitMat();
            }
        }

        /** 初始化材质球（用到Shader）*/
        void InitMat()
        {
            m_Render = GetComponent<Renderer>();

            if (m_Render != null && m_Render.sharedMaterials.Length > 0)
            {
                // Because this is the shared material, the offset shows on every renderer that
                // uses it.
                m_Mat = m_Render.sharedMaterials[0];
            }
        }

    }
}

/*
 * An Image that inverts a parent Mask: it draws only where the stencil differs from the mask's
 * value, leaving a hole in the mask's shape.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class RevertMask : Image
{
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        //获取默认材质
        Material m = baseMaterial;

        //收集mask组件对此对象的stencil影响数量,用于设置目标材质的stencil相关参数
        //m_ShouldRecalculateStencil，目标对象处理Image组件时，重新设置mask相关参数
        if (m_ShouldRecalculateStencil)
        {
            Transform stopAfter = MaskUtilities.FindRootSortOverrideCanvas(transform);
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, stopAfter) : 0;
            m_ShouldRecalculateStencil = false;
        }
        if (m_StencilValue > 0 && GetComponent<Mask>() == null)
        {
            // Depth n gives a reference and read mask of (1<<n)-1, e.g. depth 2 gives 3, and the
            // write mask 0 leaves the stencil unchanged.
            var maskMat = StencilMaterial.Add(m, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual,
               ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
            // Removing the old entry keeps StencilMaterial's shared cache from holding a material
            // this image no longer uses.
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = maskMat;
            m = m_MaskMaterial;
        }
        return m;
    }
}

/*
 * Converts template model data into Eyeshot drawing objects: template points become Point3D
 * values, and entities take their draw color from the LT55 color lookup of the template object's
 * stored color. Dashed colors also put the entity on a viewport layer named after the color.
 */
using EvneVan.PrecisionLaserTemplator.Entity;
using System.Drawing;
using DBP = devDept.Eyeshot.Entities;
using DBT = devDept.Geometry.Point3D;
using DBV = devDept.Eyeshot.ViewportLayout;


namespace EvneVan.PrecisionLaserTemplator.View
{
    public static class EyeShotConversionHelpers
    {
        #region EyeShot Helpers
        public static DBT ToPoint3D(this TemplatePoint point)
        {
            return new DBT(point.X, point.Y, point.Z);
        }

        public static void AddCommonAttributes(this DBP.Entity entity, TemplateObject templateObject, DBV viewPort)
        {
            LT55Color color = LT55Colors.GetCurrentInstance().FindStorageColor(templateObject.Color);

            if (color.IsDashed)
            {
                string str = color.LocalName;

                // The layer is added only the first time a color name is seen, so later dashed
                // entities reuse it.
                if (viewPort.Layers.IndexOf(str) < 0)
                {
                    viewPort.Layers.Add(str, color.DrawColor, new float[]{0.5f, -0.5f});
                }

                entity.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
                // The index is looked up again after the possible Add, so it is valid for new and
                // existing layers.
                entity.LayerIndex  = viewPort.Layers.IndexOf(str);
            }
            else
            {
                entity.ColorMethod = devDept.Eyeshot.Entities.colorMethodType.byEntity;
            }
            // Both branches color by entity, so this value always wins over any layer color.
            entity.Color = color.DrawColor;
        }
        #endregion
    }
}

// Stand-in for devDept Eyeshot, the 3D viewport library, which can't be had: only the point,
// the entity colour settings and the viewport's named layers that the templator's helpers use.
using System.Collections.Generic;
using System.Drawing;

namespace devDept.Geometry
{
    public class Point3D
    {
        public Point3D(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
    }
}

namespace devDept.Eyeshot.Entities
{
    public enum colorMethodType
    {
        byLayer,
        byEntity
    }

    public class Entity
    {
        public colorMethodType ColorMethod { get; set; }
        public int LayerIndex { get; set; }
        public Color Color { get; set; }
    }
}

namespace devDept.Eyeshot
{
    public class Layer
    {
        public Layer(string name, Color color, float[] linePattern)
        {
            Name = name;
            Color = color;
            LinePattern = linePattern;
        }

        public string Name { get; set; }
        public Color Color { get; set; }
        public float[] LinePattern { get; set; }
    }

    public class LayerCollection : List<Layer>
    {
        public int IndexOf(string name)
        {
            return FindIndex(layer => layer.Name == name);
        }

        public int Add(string name, Color color, float[] linePattern)
        {
            Add(new Layer(name, color, linePattern));
            return Count - 1;
        }
    }

    public class ViewportLayout
    {
        public ViewportLayout()
        {
            Layers = new LayerCollection();
        }

        public LayerCollection Layers { get; private set; }
    }
}

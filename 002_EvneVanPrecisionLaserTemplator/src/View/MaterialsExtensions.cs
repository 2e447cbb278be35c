using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using EvneVan.PrecisionLaserTemplator.Entity;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// These extensions are used to convert Entity -> View Model representations of a Material.
    /// We can perform changes to the ViewModel which do not impact the Model by syncing the changes
    /// when a modification is made to the ViewModel's bindinglist.
    /// </summary>
    public static class MaterialsExtensions
    {
        /// <summary>
        /// Take a List of Materials and turn it into a DataTable.
        /// The datatable's rows are bound to the view's datagridview.
        /// </summary>
        public static IBindingList ToBindingList(this List<Material> materials)
        {
            var dt = new DataTable();
            dt.Columns.Add(new DataColumn("MaterialName", typeof(string)));
            dt.Columns.Add(new DataColumn("Cost", typeof(double)));
            dt.Columns.Add(new DataColumn("Thickness", typeof(string)));
            dt.Columns.Add(new DataColumn("StoneColor", typeof(string)));
            // Keeps a reference to each Material so an edited row can find the entity to update.
            dt.Columns.Add(new DataColumn("Full", typeof(object)));
            // A row added through the grid gets its Material added to this list.
            dt.ExtendedProperties["Materials"] = materials;
            foreach (var m in materials)
            {
                var row = dt.Rows.Add(m.MaterialName, m.Cost, m.Thickness, m.StoneColor, m);
            }
            // Marks the loaded rows as unchanged, so the grid starts with no pending edits and
            // later edits are measured against these values.
            dt.AcceptChanges();
            // Subscribed only after the rows are loaded, so filling the table does not write
            // values back onto the materials.
            dt.RowChanged += OnRowChanged;
            // The DataView implements IBindingList, so the grid edits the table through it.
            return new DataView(dt);
        }
        
        /// <summary>
        /// If the user changes a Material in the ViewModel, it must
        /// be mirrored on the Entity. This method syncs those changes.
        /// </summary>
        private static void OnRowChanged(object sender, DataRowChangeEventArgs e)
        {
            var material = e.Row["Full"] as Material;
            if (material == null)
            {
                material = new Material(string.Empty, 0, string.Empty, string.Empty);
                ((List<Material>) e.Row.Table.ExtendedProperties["Materials"]).Add(material);
                e.Row["Full"] = material;
            }
            material.MaterialName = e.Row["MaterialName"].ToString();
            // A cleared Cost cell holds DBNull, which is taken as no cost.
            material.Cost = e.Row["Cost"] as double? ?? 0;
            material.Thickness = e.Row["Thickness"].ToString();
            material.StoneColor = e.Row["StoneColor"].ToString();
        }
    }
}

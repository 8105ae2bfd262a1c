/*
 * Builds the material-assignment dialog. The caller fills it with FillLists from the import
 * object's documents and materials before showing it. Only pressing OK runs Beallitas, which
 * writes each row's choice back to its AxMaterial and then has every AxMaterial load its material
 * list. Cancel closes the dialog without running Beallitas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RevitApiDLL.Resources;
using Material = Autodesk.Revit.DB.Material;

namespace RevitApiDLL
{
    /// <summary>
    /// Az importált anyagok ablaka: a fájl minden anyagához egy meglévő Revit anyag, vagy új anyag az AxisVM adataiból.
    /// OK után minden AxMaterial AssignedMaterial / CreateNewMaterial értéke beállítva, anyaglistája betöltve.
    /// </summary>
    public class ImportMaterialSetting : Form
    {
        private readonly ImportFromAxis FImportObj;
        private readonly TableLayoutPanel FTable = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
        private readonly List<(AxMaterial Material, ComboBox Combo)> FSorok = new List<(AxMaterial, ComboBox)>();
        /// <summary>
        /// Revit materials sorted by name; combo item k + 1 corresponds to element k, and item 0
        /// means a new material.
        /// </summary>
        private Material[] FRevitAnyagok = new Material[0];

        public ImportMaterialSetting(ImportFromAxis importObj)
        {
            FImportObj = importObj;
            Text = strings.ImpMats;
            Width = 560;
            Height = 420;
            StartPosition = FormStartPosition.CenterParent;

            var okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancelButton = new Button { Text = strings.Cancel, DialogResult = DialogResult.Cancel };
            // The handler runs before the form closes with DialogResult.OK, so choices are stored
            // only on OK.
            okButton.Click += (sender, e) => Beallitas();
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);

            Controls.Add(FTable);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Soronként az AxisVM anyag neve és a választható Revit anyagok; alapból az azonos nevű, ha van, különben új anyag.
        /// </summary>
        public void FillLists()
        {
            FRevitAnyagok = new Autodesk.Revit.DB.FilteredElementCollector(FImportObj.FActiveDocument)
                .OfClass(typeof(Material)).Cast<Material>().OrderBy(m => m.Name).ToArray();
            FTable.Controls.Clear();
            FSorok.Clear();
            FTable.Controls.Add(new Label { Text = strings.MaterialName, AutoSize = true }, 0, 0);
            FTable.Controls.Add(new Label { Text = strings.RevMats, AutoSize = true }, 1, 0);
            // Element 0 of FAxMaterials gets no row; row i of the table shows element i because
            // row 0 holds the headers.
            for (int i = 1; i < FImportObj.FAxMaterials.Count; i++)
            {
                AxMaterial mat = FImportObj.FAxMaterials[i];
                var combo = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
                combo.Items.Add(strings.NewMatFromAxisVM);
                combo.Items.AddRange(FRevitAnyagok.Select(m => (object)m.Name).ToArray());
                // FindIndex returns -1 when no Revit material has the same name, so the selection
                // becomes 0 (new material); a match at index 2 selects item 3.
                combo.SelectedIndex = Array.FindIndex(FRevitAnyagok, m => m.Name == mat.RNev) + 1;
                FTable.Controls.Add(new Label { Text = mat.RNev, AutoSize = true }, 0, i);
                FTable.Controls.Add(combo, 1, i);
                FSorok.Add((mat, combo));
            }
        }

        private void Beallitas()
        {
            foreach (var (mat, combo) in FSorok)
            {
                mat.CreateNewMaterial = combo.SelectedIndex == 0;
                // Item k > 0 maps back to FRevitAnyagok[k - 1]; item 0 leaves AssignedMaterial
                // null and sets CreateNewMaterial.
                mat.AssignedMaterial = combo.SelectedIndex > 0 ? FRevitAnyagok[combo.SelectedIndex - 1] : null;
            }
            // Every AxMaterial loads its materials, including element 0, which has no row.
            foreach (AxMaterial mat in FImportObj.FAxMaterials)
            {
                mat.LoadMaterials();
            }
        }
    }
}

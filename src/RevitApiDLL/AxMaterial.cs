using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RevitApiDLL
{
    public class AxMaterial
    {
        private int _rNemzSzabvKod;
        public string RNev;
        private string _rNemzSzabvNev;
        private string _rMerSzabvNev;

        public AxisMaterialType RTipKod;

        private readonly ImportFromAxis _importObj;

        internal Material AssignedMaterial;
        internal bool CreateNewMaterial;
        internal int FIndex;

        public double _rE1, _rE2, _rE3, _rPo1, _rPo2, _rPo3,
            _rG1, _rG2, _rG3, 
            _rHe1, _rHe2, _rHe3, _rFs, 
            _rFolyFesz, _rTorFesz, _rFolyFesz40, _rTorFesz40,
            _rSzigmaH, _rTauH, _rSzigmaPh, _rRy, _rdummyStas1, _rR, _rdummyStas2, _rRc, 
            _rfydNen, _rfytNen, _rfyd40Nen, _rfyt40Nen, 
            _rFolyFeszD1, _rTorFeszD1, _rFolyFesz40D1, _rTorFesz40D1, 
            _rFolyFeszSia, _rTorFeszSia, _rFolyFesz40Sia, _rTorFesz40Sia, 
            _rFolyFeszIta, _rTorFeszIta, _rFolyFesz40Ita, _rTorFesz40Ita, 
            _rNyomoFesz, _rHuzoFesz, 
            _rEpsT, _rEpsL, _rEpsP, _rEpsBh,
            _rfi, _rdummy1, _rdummy2, _rEpsTEc, _rEpsLEc, _rEpsPEc, _rEpsBhEc,
            _rfck, _rGammaC, _rAlfaNyom, _rfit,
            _rdummy3, _rdummy4, _rdummy5, _rdummy6, _rdummy7, _rdummy8,
            _rfckvNen, _rdummy9, _rdummy10, _rfimax,
            _rfckDin, _rfckCubeDin, _rGammaCDin, _rEpsC1, _rEpsC1U, _rEpsC2, _rEpsC2U, _rEpsC3, _rEpsC3U,
            _rAlfaDin, _rfitDin,
            _rfckSia, _rGammaCSia, _rEpsC1d, _rEpsC2d, _rdummyAlfa, _rfitSia,
            _rE005, _rGmean, _rfmk, _rft0K, _rft90K, _rfc0K, _rfc90K, _rfvk, _rGammaM;
        public eFaTipus _rFaTipus;
        public double _rfc90Ky, _rfvky, _rs, _rkcr, _rfrk, _rGrmean, _rfb, _rfk, _rfvk0, _rfxk1, _rfxk2;
        private readonly int[] _ecSzabvany = { 0, 2, 8, 10, 11, 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 24, 25 };

        public double get_FolyFesz()
        {
            if (_ecSzabvany.Contains(_rNemzSzabvKod))
            {
                return _rFolyFesz;
            }
            else
            {
                switch (_rNemzSzabvKod)
                {
                    case 1:
                        return _rSzigmaH;
                    case 4:
                        return _rdummyStas1;
                    case 5:
                        return _rfydNen;
                    case 3:
                        return _rFolyFeszD1;
                    case 6:
                        return _rFolyFeszD1;
                    case 7:
                        return _rFolyFeszSia;
                    case 9:
                        return _rFolyFeszIta;
                    default:
                        return 0;
                }
            }
        }

        public double get_TorFesz()
        {
            if (_ecSzabvany.Contains(_rNemzSzabvKod))
            {
                return _rTorFesz;
            }
            else
            {
                switch (_rNemzSzabvKod)
                {
                    case 1:
                        return _rTauH;
                    case 4:
                        return _rR;
                    case 5:
                        return _rfytNen;
                    case 3:
                        return _rTorFeszD1;
                    case 6:
                        return _rTorFeszD1;
                    case 7:
                        return _rTorFeszSia;
                    case 9:
                        return _rTorFeszIta;
                    default:
                        return 0;
                }
            }
        }

        public double get_NyomoFesz()
        {
            if (_ecSzabvany.Contains(_rNemzSzabvKod))
            {
                return _rfck;
            }
            else
            {
                switch (_rNemzSzabvKod)
                {
                    case 1:
                        return _rNyomoFesz;
                    case 4:
                        return _rNyomoFesz;
                    case 5:
                        return _rfckvNen;
                    case 3:
                        return _rNyomoFesz;
                    case 6:
                        return _rNyomoFesz;
                    case 7:
                        return _rfckSia;
                    case 9:
                        return _rfck;
                    default:
                        return 0;
                }
            }
        }

        public Dictionary<string, Material> Materials { get; private set; }

        internal void LoadMaterials()
        {
            Materials = new FilteredElementCollector(_importObj.FActiveDocument).OfClass(typeof(Material)).Cast<Material>().ToDictionary(e => e.Name);
        }


        internal Material ToMaterial()
        {
            Material wMat;
            string wName = !string.IsNullOrEmpty(RNev) ? RNev : $"Material_{Utils.RandomString(5)}";
            string wTipStr = TipKodStr();

            if (Materials.TryGetValue(wName, out wMat))
            {
                return wMat;
            }

            try
            {
                _importObj.FActiveDocument.InTransaction(doc =>
                {
                    foreach (KeyValuePair<string, Material> pair in Materials.Where(pair => pair.Value.MaterialCategory == wTipStr))
                    {
                        wMat = pair.Value.Duplicate(wName);
                        Materials.Add(wName, wMat);
                        break;
                    }

                    if (wMat == null)
                    {
                        wMat = Materials.Values.First().Duplicate(wName);
                        Materials.Add(wName, wMat);
                    }

                    wMat.AxisVM_ModifyParameter(BuiltInParameter.ALL_MODEL_DESCRIPTION, "Material is created based on imported data from AxisVM");
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.ALL_MODEL_INSTANCE_COMMENTS, "Material is created based on imported data from AxisVM");
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_BEHAVIOR, "Isotropic");

                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD1, _rE1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD2, _rE2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_YOUNG_MOD3, _rE3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD1, _rPo1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD2, _rPo2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_POISSON_MOD3, _rPo3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD1, _rG1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD2, _rG2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_MOD3, _rG3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF1, _rHe1);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF2, _rHe2);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_EXP_COEFF3, _rHe3);
                    wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_UNIT_WEIGHT, _rFs);

                    switch (RTipKod)
                    {
                        //acél anyagok
                        case AxisMaterialType.amtSteel:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS, get_FolyFesz());
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH, get_TorFesz());
                            break;
                        //beton anyagok
                        case AxisMaterialType.amtConcrete:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_CONCRETE_COMPRESSION, get_NyomoFesz());
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_LIGHT_WEIGHT, "false");
                            break;
                        //fa anyagok
                        case AxisMaterialType.amtWood:
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_SHEAR_PARALLEL, _rfvk);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PARALLEL, _rft0K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_TENSION_PERPENDICULAR, _rft90K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PARALLEL, _rfc0K);
                            wMat.AxisVM_ModifyParameter(BuiltInParameter.PHY_MATERIAL_PARAM_COMPRESSION_PERPENDICULAR, _rfc90K);
                            break;
                        default:
                            break;
                    }

                }, "TR");
                return wMat;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        internal string TipKodStr()
        {
            switch (RTipKod)
            {
                case AxisMaterialType.amtMisc:
                    return "Miscallaneous";
                case AxisMaterialType.amtSteel:
                    return "Steel";
                case AxisMaterialType.amtConcrete:
                    return "Concrete";
                case AxisMaterialType.amtWood:
                    return "Wood";
                case AxisMaterialType.amtAluminium:
                    return "Aluminium";
                case AxisMaterialType.amtBrick:
                    return "Brick";
                case AxisMaterialType.amtReinforcementbar:
                    return "Reinforcement bar";
                default:
                    return "Unknown";
            }
        }

        internal void LoadFromStream(BinaryReader reader, string prefix, int version, int index)
        {
            FIndex = index;
            _rNemzSzabvKod = reader.ReadInt32(prefix, nameof(_rNemzSzabvKod));
            RNev = reader.ReadString(prefix, nameof(RNev));
            _rNemzSzabvNev = reader.ReadString(prefix, nameof(_rNemzSzabvNev));
            _rMerSzabvNev = reader.ReadString(prefix, nameof(_rMerSzabvNev));
            RTipKod = (AxisMaterialType)reader.ReadInt32(prefix, nameof(RTipKod));

            _rE1 = reader.ReadDouble(prefix, nameof(_rE1));
            _rE2 = reader.ReadDouble(prefix, nameof(_rE2));
            _rE3 = reader.ReadDouble(prefix, nameof(_rE3));
            _rPo1 = reader.ReadDouble(prefix, nameof(_rPo1));
            _rPo2 = reader.ReadDouble(prefix, nameof(_rPo2));
            _rPo3 = reader.ReadDouble(prefix, nameof(_rPo3));
            _rG1 = reader.ReadDouble(prefix, nameof(_rG1));
            _rG2 = reader.ReadDouble(prefix, nameof(_rG2));
            _rG3 = reader.ReadDouble(prefix, nameof(_rG3));
            _rHe1 = reader.ReadDouble(prefix, nameof(_rHe1));
            _rHe2 = reader.ReadDouble(prefix, nameof(_rHe2));
            _rHe3 = reader.ReadDouble(prefix, nameof(_rHe3));
            _rFs = reader.ReadDouble(prefix, nameof(_rFs));

            _rFolyFesz = reader.ReadDouble(prefix, nameof(_rFolyFesz));
            _rTorFesz = reader.ReadDouble(prefix, nameof(_rTorFesz));
            _rFolyFesz40 = reader.ReadDouble(prefix, nameof(_rFolyFesz40));
            _rTorFesz40 = reader.ReadDouble(prefix, nameof(_rTorFesz40));
            _rSzigmaH = reader.ReadDouble(prefix, nameof(_rSzigmaH));
            _rTauH = reader.ReadDouble(prefix, nameof(_rTauH));
            _rSzigmaPh = reader.ReadDouble(prefix, nameof(_rSzigmaPh));
            _rRy = reader.ReadDouble(prefix, nameof(_rRy));
            _rdummyStas1 = reader.ReadDouble(prefix, nameof(_rdummyStas1));
            _rR = reader.ReadDouble(prefix, nameof(_rR));
            _rdummyStas2 = reader.ReadDouble(prefix, nameof(_rdummyStas2));
            _rRc = reader.ReadDouble(prefix, nameof(_rRc));

            _rfydNen = reader.ReadDouble(prefix, nameof(_rfydNen));
            _rfytNen = reader.ReadDouble(prefix, nameof(_rfytNen));
            _rfyd40Nen = reader.ReadDouble(prefix, nameof(_rfyd40Nen));
            _rfyt40Nen = reader.ReadDouble(prefix, nameof(_rfyt40Nen));

            _rFolyFeszD1 = reader.ReadDouble(prefix, nameof(_rFolyFeszD1));
            _rTorFeszD1 = reader.ReadDouble(prefix, nameof(_rTorFeszD1));
            _rFolyFesz40D1 = reader.ReadDouble(prefix, nameof(_rFolyFesz40D1));
            _rTorFesz40D1 = reader.ReadDouble(prefix, nameof(_rTorFesz40D1));

            _rFolyFeszSia = reader.ReadDouble(prefix, nameof(_rFolyFeszSia));
            _rTorFeszSia = reader.ReadDouble(prefix, nameof(_rTorFeszSia));
            _rFolyFesz40Sia = reader.ReadDouble(prefix, nameof(_rFolyFesz40Sia));
            _rTorFesz40Sia = reader.ReadDouble(prefix, nameof(_rTorFesz40Sia));

            _rFolyFeszIta = reader.ReadDouble(prefix, nameof(_rFolyFeszIta));
            _rTorFeszIta = reader.ReadDouble(prefix, nameof(_rTorFeszIta));
            _rFolyFesz40Ita = reader.ReadDouble(prefix, nameof(_rFolyFesz40Ita));
            _rTorFesz40Ita = reader.ReadDouble(prefix, nameof(_rTorFesz40Ita));

            _rNyomoFesz = reader.ReadDouble(prefix, nameof(_rNyomoFesz));
            _rHuzoFesz = reader.ReadDouble(prefix, nameof(_rHuzoFesz));
            _rEpsT = reader.ReadDouble(prefix, nameof(_rEpsT));
            _rEpsL = reader.ReadDouble(prefix, nameof(_rEpsL));
            _rEpsP = reader.ReadDouble(prefix, nameof(_rEpsP));
            _rEpsBh = reader.ReadDouble(prefix, nameof(_rEpsBh));
            _rfi = reader.ReadDouble(prefix, nameof(_rfi));
            _rdummy1 = reader.ReadDouble(prefix, nameof(_rdummy1));
            _rdummy2 = reader.ReadDouble(prefix, nameof(_rdummy2));
            _rEpsTEc = reader.ReadDouble(prefix, nameof(_rEpsTEc));
            _rEpsLEc = reader.ReadDouble(prefix, nameof(_rEpsLEc));
            _rEpsPEc = reader.ReadDouble(prefix, nameof(_rEpsPEc));
            _rEpsBhEc = reader.ReadDouble(prefix, nameof(_rEpsBhEc));
            _rfck = reader.ReadDouble(prefix, nameof(_rfck));
            _rGammaC = reader.ReadDouble(prefix, nameof(_rGammaC));
            _rAlfaNyom = reader.ReadDouble(prefix, nameof(_rAlfaNyom));
            _rfit = reader.ReadDouble(prefix, nameof(_rfit));
            _rdummy3 = reader.ReadDouble(prefix, nameof(_rdummy3));
            _rdummy4 = reader.ReadDouble(prefix, nameof(_rdummy4));
            _rdummy5 = reader.ReadDouble(prefix, nameof(_rdummy5));
            _rdummy6 = reader.ReadDouble(prefix, nameof(_rdummy6));
            _rdummy7 = reader.ReadDouble(prefix, nameof(_rdummy7));
            _rdummy8 = reader.ReadDouble(prefix, nameof(_rdummy8));
            _rfckvNen = reader.ReadDouble(prefix, nameof(_rfckvNen));
            _rdummy9 = reader.ReadDouble(prefix, nameof(_rdummy9));
            _rdummy10 = reader.ReadDouble(prefix, nameof(_rdummy10));
            _rfimax = reader.ReadDouble(prefix, nameof(_rfimax));
            _rfckDin = reader.ReadDouble(prefix, nameof(_rfckDin));
            _rfckCubeDin = reader.ReadDouble(prefix, nameof(_rfckCubeDin));
            _rGammaCDin = reader.ReadDouble(prefix, nameof(_rGammaCDin));
            _rEpsC1 = reader.ReadDouble(prefix, nameof(_rEpsC1));
            _rEpsC1U = reader.ReadDouble(prefix, nameof(_rEpsC1U));
            _rEpsC2 = reader.ReadDouble(prefix, nameof(_rEpsC2));
            _rEpsC2U = reader.ReadDouble(prefix, nameof(_rEpsC2U));
            _rEpsC3 = reader.ReadDouble(prefix, nameof(_rEpsC3));
            _rEpsC3U = reader.ReadDouble(prefix, nameof(_rEpsC3U));
            _rAlfaDin = reader.ReadDouble(prefix, nameof(_rAlfaDin));
            _rfitDin = reader.ReadDouble(prefix, nameof(_rfitDin));
            _rfckSia = reader.ReadDouble(prefix, nameof(_rfckSia));
            _rGammaCSia = reader.ReadDouble(prefix, nameof(_rGammaCSia));
            _rEpsC1d = reader.ReadDouble(prefix, nameof(_rEpsC1d));
            _rEpsC2d = reader.ReadDouble(prefix, nameof(_rEpsC2d));
            _rdummyAlfa = reader.ReadDouble(prefix, nameof(_rdummyAlfa));
            _rfitSia = reader.ReadDouble(prefix, nameof(_rfitSia));

            _rE005 = reader.ReadDouble(prefix, nameof(_rE005));
            _rGmean = reader.ReadDouble(prefix, nameof(_rGmean));
            _rfmk = reader.ReadDouble(prefix, nameof(_rfmk));
            _rft0K = reader.ReadDouble(prefix, nameof(_rft0K));
            _rft90K = reader.ReadDouble(prefix, nameof(_rft90K));
            _rfc0K = reader.ReadDouble(prefix, nameof(_rfc0K));
            _rfc90K = reader.ReadDouble(prefix, nameof(_rfc90K));
            _rfvk = reader.ReadDouble(prefix, nameof(_rfvk));
            _rGammaM = reader.ReadDouble(prefix, nameof(_rGammaM));
            _rFaTipus = (eFaTipus)reader.ReadByte(prefix, nameof(_rFaTipus));
            _rfc90Ky = reader.ReadDouble(prefix, nameof(_rfc90Ky));
            _rfvky = reader.ReadDouble(prefix, nameof(_rfvky));
            _rs = reader.ReadDouble(prefix, nameof(_rs));
            _rkcr = reader.ReadDouble(prefix, nameof(_rkcr));
            _rfrk = reader.ReadDouble(prefix, nameof(_rfrk));
            _rGrmean = reader.ReadDouble(prefix, nameof(_rGrmean));
            _rfb = reader.ReadDouble(prefix, nameof(_rfb));
            _rfk = reader.ReadDouble(prefix, nameof(_rfk));
            _rfvk0 = reader.ReadDouble(prefix, nameof(_rfvk0));
            _rfxk1 = reader.ReadDouble(prefix, nameof(_rfxk1));
            _rfxk2 = reader.ReadDouble(prefix, nameof(_rfxk2));
        }

        public static AxMaterial CreateFromStream(ImportFromAxis importobj, BinaryReader reader, string prefix, int version, int index)
        {
            AxMaterial newObj = Create(importobj);
            newObj.LoadFromStream(reader, prefix, version, index);
            return newObj;
        }

        public static AxMaterial Create(ImportFromAxis importobj)
        {
            return new AxMaterial(importobj);
        }

        private AxMaterial(ImportFromAxis importFrom)
        {
            _importObj = importFrom;
        }
    }

    public class AxModel
    {
        public AxModel()
        {

        }
    }

    public class AxRebarMaterialList : DataList<AxRebarMaterial>
    {
        public AxRebarMaterialList()
        {

        }
    }

    public class AxRebarMaterial
    {
        internal int Index;
        internal int NemzSzabvKod;
        internal string Nev;
        internal double E;

        internal List<double> Parameters = new List<double>();

        public static AxRebarMaterial CreateFromStream(BinaryReader reader, string prefix, int version)
        {
            AxRebarMaterial newObj = new AxRebarMaterial();
            newObj.LoadFromStream(reader, prefix, version);
            return newObj;
        }

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            Index = reader.ReadInt32(prefix, nameof(Index));
            Nev = reader.ReadString(prefix, nameof(Nev));
            NemzSzabvKod = reader.ReadInt32(prefix, nameof(NemzSzabvKod));
            E = reader.ReadDouble(prefix, nameof(E));

            int wParameterCount = reader.ReadInt32(prefix, "Paraméterszám");
            for (int i = 0; i < wParameterCount; i++)
            {
                Parameters.Add(reader.ReadDouble(prefix, $"Paraméter[{i + 1}]"));
            }
        }
    }

    public class AxRegioAdatStore : DataDictionary<AxRegioAdat>
    {
        public AxRegioAdatStore()
            : base(d => d.FRegioId)
        {
        }
    }

    internal struct TartomanyExcRec
    {
        internal eTartomanyExcentricitas RExc;
        internal Triang Rp;
        internal XYZ Rv;
        internal int RCsoport;
        internal byte RDummyByte;
        internal int[] RDummy;

        internal void LoadFromStream(BinaryReader reader, string prefix, int version)
        {
            RExc = (eTartomanyExcentricitas)reader.ReadByte(prefix, nameof(RExc));
            
            reader.LogDebug($"{prefix}.{nameof(RExc)}:{RExc}");

            Rp.Rp1 = new double[] { reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp1)}[0]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp1)}[1]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp1)}[2]") };
            Rp.Rp2 = new double[] { reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp2)}[0]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp2)}[1]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp2)}[2]") };
            Rp.Rp3 = new double[] { reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp3)}[0]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp3)}[1]"), reader.ReadDouble(prefix, $"{nameof(Rp)}.{nameof(Rp.Rp3)}[2]") };
            
            Rv = reader.ReadXYZ(prefix, nameof(Rv));

            RCsoport = reader.ReadInt32(prefix, nameof(RCsoport));
            
            RDummyByte = reader.ReadByte(prefix, nameof(RDummyByte));
            
            RDummy = new int[] { reader.ReadInt32(prefix, $"{nameof(RDummy)}0"), reader.ReadInt32(prefix, $"{nameof(RDummy)}1"), reader.ReadInt32(prefix, $"{nameof(RDummy)}2"), reader.ReadInt32(prefix, $"{nameof(RDummy)}3") };
        }

        internal Matrix3x3 CalcTransform(Matrix3x3 regioMatrix)
        {

            Vector3 n = regioMatrix.dirZ();
            Vector3 p1 = new Vector3(Rp.Rp1[0], Rp.Rp1[1], Rp.Rp1[2]);
            Vector3 p2 = new Vector3(Rp.Rp2[0], Rp.Rp2[1], Rp.Rp2[2]);
            Vector3 p3 = new Vector3(Rp.Rp3[0], Rp.Rp3[1], Rp.Rp3[2]);

            p1 = p1.Add(n.Multiply(Rv.X));
            p2 = p2.Add(n.Multiply(Rv.Y));
            p3 = p3.Add(n.Multiply(Rv.Z));

            Vector3 x = p2.Subtract(p1);
            Vector3 y = p3.Subtract(p1);

            x.Normalize();
            y.Normalize();

            n = x.Cross(y);
            n.Normalize();

            y = regioMatrix.dirZ().Cross(n);
            x = y.Cross(n);
            
            x.Normalize();
            y.Normalize();

            return new Matrix3x3(x, y, n);
        }
    }
}

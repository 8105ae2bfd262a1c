/*
 * Turns a pair of section records into a flat list of named dimensions. The constructor fixes the
 * two records and a flag. SzelvenyParameterek then reads the shape from the first record and emits
 * name/value pairs for that shape in a fixed order. Each value from the first record (suffix 1) is
 * paired with the same field of the second record (suffix 2). Optional radius entries appear only
 * when the first record's radius is above a small tolerance, and each call builds a new list from
 * the stored records.
 */
using System;
using System.Collections.Generic;

namespace RevitApiDLL
{
    public class SzelvenyPrototipusbol
    {
        #region Private variables



        /// <summary>
        /// Tolerance for treating a radius as zero: a radius counts only when its absolute value is
        /// strictly above 1e-5, so 0.00001 is skipped while 0.00002 is listed.
        /// </summary>
        private const double cEps = 1.0e-5;

        /// <summary>
        /// Its RTipus alone selects the shape case. It supplies every suffix-1 value and all
        /// unsuffixed values of the closed section.
        /// </summary>
        private RSzelvenyRec _szelvenyRec1;
        /// <summary>
        /// Read only for the suffix-2 entries; its own RTipus is never read, so a shape differing
        /// from the first record's goes unnoticed here.
        /// </summary>
        private RSzelvenyRec _szelvenyRec2;
        /// <summary>
        /// Set once in the constructor and picks which of the two switches in SzelvenyParameterek
        /// runs.
        /// </summary>
        private readonly bool _oszlop;

        #endregion private variables

        #region Ctor, dtor

        /// <summary>
        /// Stores the arguments as given with no validation; nothing is read from them until
        /// SzelvenyParameterek is called.
        /// </summary>
        internal SzelvenyPrototipusbol(RSzelvenyRec szelvenyRec1, RSzelvenyRec szelvenyRec2, bool oszlop)
        {
            _szelvenyRec1 = szelvenyRec1;
            _szelvenyRec2 = szelvenyRec2;
            _oszlop = oszlop;
        }

        #endregion Ctor, dtor

        #region Public methods

        /// <summary>
        /// Visszaadja a szelveny parametereit
        /// </summary>
        internal List<Tuple<string, double>> SzelvenyParameterek()
        {
            // A new list for every call; a shape that matches no case leaves it empty, and the
            // empty list is returned.
            List<Tuple<string, double>> szelvenySectionVariables = new List<Tuple<string, double>>();
            
            // először az oszlop szelvény paramétereit olvassuk ki
            if (_oszlop) 
                switch (_szelvenyRec1.RTipus)
                {
                    // Rectangle gives four entries, width and height for each end, with no
                    // thickness or radius.
                    case eSzelvenyAlak.SzAlak_Teglalap:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        break;

                    case eSzelvenyAlak.SzAlak_I:
                    case eSzelvenyAlak.SzAlak_T:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        // Flange thickness comes from Rt and web thickness from Rv of each record,
                        // after the four outer dimensions.
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf2", _szelvenyRec2.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw1", _szelvenyRec1.Rv));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw2", _szelvenyRec2.Rv));
                        // The radius gate tests only the first record: with Rr1 of 5 on the first
                        // and 0 on the second, r1 = 5 and r2 = 0 are both added; with the first at
                        // 0, neither is added, whatever the second holds.
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r1", _szelvenyRec1.Rr1));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r2", _szelvenyRec2.Rr1));
                        }
                        break;

                    // The closed section reads only the first record and uses unsuffixed names,
                    // giving three entries, or four when a radius passes the gate.
                    case eSzelvenyAlak.SzAlak_Zart:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t", _szelvenyRec1.Rt));
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r", _szelvenyRec1.Rr1));
                        }
                        break;

                    // Both diameters are taken from the Rb field, one per record.
                    case eSzelvenyAlak.SzAlak_Kor:
                        szelvenySectionVariables.Add(new Tuple<string, double>("d1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("d2", _szelvenyRec2.Rb));
                        break;

                    case eSzelvenyAlak.SzAlak_L:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf2", _szelvenyRec2.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw1", _szelvenyRec1.Rv));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw2", _szelvenyRec2.Rv));
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            // The inner radius pair is read from Rr1; the outer pair below reads
                            // Rr2.
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_inner_1", _szelvenyRec1.Rr1));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_inner_2", _szelvenyRec2.Rr1));
                        }
                        // Checked separately from the inner radius, so the list may hold inner
                        // only, outer only, both or neither.
                        if (Math.Abs(_szelvenyRec1.Rr2) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_outer_1", _szelvenyRec1.Rr2));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_outer_2", _szelvenyRec2.Rr2));
                        }
                        break;

                    // Ring: diameter from Rb and wall thickness from Rt of each record, four
                    // entries with no radius.
                    case eSzelvenyAlak.SzAlak_Gyuru:
                        szelvenySectionVariables.Add(new Tuple<string, double>("d1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("d2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t2", _szelvenyRec2.Rt));
                        break;
                }
            else
                // nem oszlop tartóvégek
                switch (_szelvenyRec1.RTipus)
                {
                    // As written, each case in this switch adds the same names from the same
                    // fields as its counterpart in the switch above, so the flag does not change
                    // the resulting list.
                    case eSzelvenyAlak.SzAlak_Teglalap:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        break;

                    case eSzelvenyAlak.SzAlak_I:
                    case eSzelvenyAlak.SzAlak_T:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf2", _szelvenyRec2.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw1", _szelvenyRec1.Rv));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw2", _szelvenyRec2.Rv));
                        // Same first-record-only gate as in the other switch: the second record's
                        // radius is listed only alongside the first.
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r1", _szelvenyRec1.Rr1));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r2", _szelvenyRec2.Rr1));
                        }
                        break;

                    // Again only the first record is read, so the second record's closed-section
                    // values never appear.
                    case eSzelvenyAlak.SzAlak_Zart:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t", _szelvenyRec1.Rt));
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r", _szelvenyRec1.Rr1));
                        }
                        break;

                    case eSzelvenyAlak.SzAlak_Kor:
                        szelvenySectionVariables.Add(new Tuple<string, double>("d1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("d2", _szelvenyRec2.Rb));
                        break;

                    case eSzelvenyAlak.SzAlak_L:
                        szelvenySectionVariables.Add(new Tuple<string, double>("b1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h1", _szelvenyRec1.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("b2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("h2", _szelvenyRec2.Rh));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tf2", _szelvenyRec2.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw1", _szelvenyRec1.Rv));
                        szelvenySectionVariables.Add(new Tuple<string, double>("tw2", _szelvenyRec2.Rv));
                        if (Math.Abs(_szelvenyRec1.Rr1) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_inner_1", _szelvenyRec1.Rr1));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_inner_2", _szelvenyRec2.Rr1));
                        }
                        // Independent of the inner-radius gate above, exactly as in the other
                        // switch.
                        if (Math.Abs(_szelvenyRec1.Rr2) > cEps)
                        {
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_outer_1", _szelvenyRec1.Rr2));
                            szelvenySectionVariables.Add(new Tuple<string, double>("r_outer_2", _szelvenyRec2.Rr2));
                        }
                        break;

                    case eSzelvenyAlak.SzAlak_Gyuru:
                        szelvenySectionVariables.Add(new Tuple<string, double>("d1", _szelvenyRec1.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("d2", _szelvenyRec2.Rb));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t1", _szelvenyRec1.Rt));
                        szelvenySectionVariables.Add(new Tuple<string, double>("t2", _szelvenyRec2.Rt));
                        break;
                }

            // The caller owns the list; the instance keeps no reference to it, so changing the
            // list does not touch the records.
            return szelvenySectionVariables;
        }
        #endregion Public methods
    }
}

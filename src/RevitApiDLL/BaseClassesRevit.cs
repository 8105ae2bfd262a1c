/*
 * Provides the 3D vector and matrix math used with Revit's XYZ type: a mutable value-type vector,
 * a 3x3 matrix whose rows hold the three axis directions of a local frame, and a 4x4 matrix that
 * adds an origin in its fourth row. Vector3 converts implicitly to and from XYZ, so the two mix
 * freely. A matrix-vector product computes each output component as the dot product of one matrix
 * row with the input. Global-to-local conversions multiply by the rows, while local-to-global ones
 * multiply by the transpose, which undoes them when the rows are orthonormal. Matrix4x4 subtracts
 * its origin before that step, or adds it afterwards. Both matrices can also be filled from a
 * binary stream in row-major order.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.IO;

namespace RevitApiDLL
{
    /// <summary>
    /// Mutable value type: Normalize, Negate, Move, AddToMe and Create change the instance in
    /// place, so calling them on a copy, such as a parameter or a returned value, leaves the
    /// original untouched.
    /// </summary>
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;



        public Vector3(double _x, double _y, double _z)
        {
            this.x = _x;
            this.y = _y;
            this.z = _z;

        }
        public void Create(double _x, double _y, double _z)
        {
            this.x = _x;
            this.y = _y;
            this.z = _z;
        }

        /// <summary>
        /// Maps each named direction to its unit axis vector. SpecialDirection.Nothing, or any
        /// other value, falls through to the zero vector, which Correction treats as no match.
        /// </summary>
        internal static Vector3 CreateSpecialVector(SpecialDirection dir)
        {
            switch (dir)
            {
                case SpecialDirection.X: return new Vector3() { x = 1, y = 0, z = 0 };
                case SpecialDirection.Y: return new Vector3() { x = 0.0, y = 1.0, z = 0.0 };
                case SpecialDirection.Z: return new Vector3() { x = 0.0, y = 0.0, z = 1.0 };
                case SpecialDirection.Xneg: return new Vector3() { x = -1.0, y = 0.0, z = 0.0 };
                case SpecialDirection.YNeg: return new Vector3() { x = 0.0, y = -1.0, z = 0.0 };
                case SpecialDirection.ZNeg: return new Vector3() { x = 0.0, y = 0.0, z = -1 };

            }
            return Vector3.NullVector();
        }

        /// <summary>
        /// Checks each component against its own absolute tolerance: (0.000009, 0, 0) counts as
        /// null, but (0.00002, 0, 0) does not.
        /// </summary>
        internal static bool IsNullVector(Vector3 v)
        {
            return (Math.Abs(v.x) < 1e-05 && Math.Abs(v.y) < 1e-05 && Math.Abs(v.z) < 1e-05);
        }

        /// <summary>
        /// Takes the dot product with each signed axis. A vector matches an axis only when that dot
        /// lies within 1e-05 of 1, so the test expects unit length: (1, 0.003, 0) gives X, but (2,
        /// 0, 0) gives a dot of 2 and returns Nothing. Checks run in the order X, Y, Z, -X, -Y, -Z,
        /// and the first match wins.
        /// </summary>
        internal SpecialDirection SpecialDirectionTest()
        {
            double s1, s2, s3, s4, s5, s6;
            s1 = this.ScalarX(new Vector3() { x = 1.0, y = 0.0, z = 0.0 });
            s2 = this.ScalarX(new Vector3() { x = 0.0, y = 1.0, z = 0.0 });
            s3 = this.ScalarX(new Vector3() { x = 0.0, y = 0.0, z = 1.0 });
            s4 = this.ScalarX(new Vector3() { x = -1.0, y = 0.0, z = 0.0 });
            s5 = this.ScalarX(new Vector3() { x = 0.0, y = -1.0, z = 0.0 });
            s6 = this.ScalarX(new Vector3() { x = 0.0, y = 0.0, z = -1.0 });


            if (Math.Abs(s1 - 1.0f) < 1e-05) return SpecialDirection.X;
            if (Math.Abs(s2 - 1.0f) < 1e-05) return SpecialDirection.Y;
            if (Math.Abs(s3 - 1.0f) < 1e-05) return SpecialDirection.Z;
            if (Math.Abs(s4 - 1.0f) < 1e-05) return SpecialDirection.Xneg;
            if (Math.Abs(s5 - 1.0f) < 1e-05) return SpecialDirection.YNeg;
            if (Math.Abs(s6 - 1.0f) < 1e-05) return SpecialDirection.ZNeg;


            return SpecialDirection.Nothing;
        }

        internal static Vector3 NullVector()
        {
            return new Vector3() { x = 0.0, y = 0.0, z = 0.0 };
        }

        /// <summary>
        /// Index 0, 1 or 2 selects x, y or z; any other index changes nothing.
        /// </summary>
        internal void SetItem(int index, double V)
        {
            switch (index)
            {
                case 0: this.x = V; break;
                case 1: this.y = V; break;
                case 2: this.z = V; break;
            }
        }

        /// <summary>
        /// Any index outside 0..2 reads as 0.0; the matrix loops stay within 0..2.
        /// </summary>
        internal double GetItem(int index)
        {
            switch (index)
            {
                case 0: return this.x;
                case 1: return this.y;
                case 2: return this.z;
                default: return 0.0;
            }

        }

        public Vector3 Clone()
        {
            Vector3 V = new Vector3();
            V.Create(this.x, this.y, this.z);
            return V;
        }

        public double Length()
        {
            return Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);
        }

        /// <summary>
        /// Divides each component in place by the Euclidean length, so (3,4,0) becomes (0.6,0.8,0).
        /// An exactly zero vector is left as it is and stays (0,0,0) instead of becoming NaN.
        /// </summary>
        public void Normalize()
        {
            double L = Length();
            if (L == 0) return;
            this.x /= L;
            this.y /= L;
            this.z /= L;
        }

        /// <summary>
        /// Returns a normalized copy and leaves this vector unchanged.
        /// </summary>
        public Vector3 Normal
        {
            get { Vector3 V = this.Clone(); V.Normalize(); return V; }
        }

        public Vector3 Multiply(double V)
        {
            Vector3 C = new Vector3();
            C.Create(this.x * V, this.y * V, this.z * V);
            return C;
        }

        /// <summary>
        /// Dot product; Product below computes the same sum.
        /// </summary>
        public double ScalarX(Vector3 V)
        {
            return this.x * V.x + this.y * V.y + this.z * V.z;
        }

        public void Negate()
        {
            this.x = -this.x;
            this.y = -this.y;
            this.z = -this.z;
        }

        public void Move(double _x, double _y, double _z)
        {
            this.x += _x;
            this.y += _y;
            this.z += _z;
        }

        public Vector3 Add(Vector3 V)
        {
            Vector3 S = new Vector3();
            S.Create(this.x + V.x, this.y + V.y, this.z + V.z);
            return S;
        }

        /// <summary>
        /// In-place counterpart of Add.
        /// </summary>
        public void AddToMe(Vector3 V)
        {
            this.x += V.x;
            this.y += V.y;
            this.z += V.z;
        }

        public Vector3 Subtract(Vector3 V)
        {
            Vector3 S = new Vector3();
            S.Create(this.x - V.x, this.y - V.y, this.z - V.z);
            return S;
        }



        internal double Product(Vector3 V)
        {
            return this.x * V.x + this.y * V.y + this.z * V.z;
        }


        /// <summary>
        /// Right-handed cross product this × V: X cross Y gives Z, and swapping the operands flips
        /// the sign, which CreateTrMatrix relies on.
        /// </summary>
        internal Vector3 Cross(Vector3 V)
        {

            Vector3 S = new Vector3();
            S.x = this.y * V.z - this.z * V.y;
            S.y = this.z * V.x - this.x * V.z;
            S.z = this.x * V.y - this.y * V.x;
            return S;

        }


        /// <summary>
        /// Euclidean distance: A (0,0,0) and B (3,4,0) give sqrt(9 + 16) = 5.
        /// </summary>
        public static double Distance(Vector3 A, Vector3 B)
        {
            double R, R2;
            R = 0.0f;

            R2 = A.x - B.x; R += R2 * R2;
            R2 = A.y - B.y; R += R2 * R2;
            R2 = A.z - B.z; R += R2 * R2;
            return Math.Sqrt(R);


        }

        /// <summary>
        /// Computes M times this as a column vector: result component i is row i of M dotted with
        /// this. When the rows are local axes, this gives the vector's local coordinates.
        /// </summary>
        internal Vector3 Multiply(Matrix3x3 M)
        {
            UInt32 i, j;
            double S;
            Vector3 V = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };
            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    S = V.GetItem((Int32)i) + M.fData[i, j] * this.GetItem((Int32)j);
                    V.SetItem((Int32)i, S);

                }
            }
            return V;
        }

        /// <summary>
        /// Uses only the upper-left 3x3 block of M and ignores row 3 and column 3, so any
        /// translation is applied separately, as Matrix4x4.GlobToLoc and LocToGlob do.
        /// </summary>
        internal Vector3 Multiply(Matrix4x4 M)
        {
            UInt32 i, j;
            double S;
            Vector3 V = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };
            for (i = 0; i < 3; i++)
            {
                for (j = 0; j < 3; j++)
                {
                    S = V.GetItem((Int32)i) + M.fData[i, j] * this.GetItem((Int32)j);
                    V.SetItem((Int32)i, S);
                }
            }
            return V;
        }

        /// <summary>
        /// Rotates this point about Origo: shift so Origo sits at zero, multiply by RotMat, then
        /// shift back. With Origo (1,0,0) and a 90° turn about Z from CreateAsRotMat, (2,0,0) moves
        /// to (1,1,0).
        /// </summary>
        internal Vector3 Rotate(Vector3 Origo, Matrix3x3 RotMat)
        {
            Vector3 V1 = this.Subtract(Origo);
            Vector3 V2 = V1.Multiply(RotMat);
            return Origo.Add(V2);
        }

        /// <summary>
        /// Builds a new rotation matrix from the axis and the angle in radians on every call. The
        /// axis need not be unit length, because CreateAsRotMat normalizes its own copy.
        /// </summary>
        internal Vector3 Rotate(Vector3 Origo, Vector3 Axis, double alfa)
        {
            Matrix3x3 RotMat = new Matrix3x3();
            RotMat.CreateAsRotMat(Axis, alfa);
            return this.Rotate(Origo, RotMat);
        }

        internal Vector3 ProjectToPlaneN(Vector3 PlaneNorm)
        {
            // a vektor vetitese a sikra

            double R = this.ScalarX(PlaneNorm);
            // Removes the component along the normal: v (1,2,3) with normal (0,0,1) gives R = 3
            // and the result (1,2,0). PlaneNorm must be unit length, because R is not divided by
            // its squared length.
            return this.Subtract(PlaneNorm.Multiply(R));
        }

        /// <summary>
        /// The implicit conversions let Vector3 and Revit's XYZ be passed wherever the other is
        /// expected; each one builds a new value from the three components.
        /// </summary>
        public static implicit operator XYZ(Vector3 v)
        {
            return new XYZ(v.x, v.y, v.z);
        }

        public static implicit operator Vector3(XYZ v)
        {
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    /// <summary>
    /// A class rather than a struct, so instances are shared by reference. The readonly modifier
    /// applies only to the fData reference; Correction, CreateAsRotMat and LoadFromStream overwrite
    /// its entries. Row i holds the i-th axis direction.
    /// </summary>
    public class Matrix3x3
    {
        public readonly double[,] fData = new double[3, 3];

        /// <summary>
        /// Leaves all nine entries at 0.0, so the matrix is zero until something fills it.
        /// </summary>
        public Matrix3x3()
        {

        }

        /// <summary>
        /// Identity matrix creator
        /// </summary>
        public static Matrix3x3 Identity()
        {
            // The rows are Revit's unit basis vectors X, Y and Z.
            return new Matrix3x3(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ);
        }

        /// <summary>
        /// Compares each entry with the identity using an absolute tolerance of 1e-05.
        /// </summary>
        public bool IsIdentity()
        {
            return
                Math.Abs(this.fData[0, 0] - 1) < 1e-05 &&
                Math.Abs(this.fData[0, 1]) < 1e-05 &&
                Math.Abs(this.fData[0, 2]) < 1e-05 &&

                Math.Abs(this.fData[1, 0]) < 1e-05 &&
                Math.Abs(this.fData[1, 1] - 1) < 1e-05 &&
                Math.Abs(this.fData[1, 2]) < 1e-05 &&

                Math.Abs(this.fData[2, 0]) < 1e-05 &&
                Math.Abs(this.fData[2, 1]) < 1e-05 &&
                Math.Abs(this.fData[2, 2] - 1) < 1e-05;



        }

        /// <summary>
        /// Each argument becomes one row: _X fills row 0, _Y row 1 and _Z row 2.
        /// </summary>
        public Matrix3x3(XYZ _X, XYZ _Y, XYZ _Z)
        {
            this.fData[0, 0] = _X.X;
            this.fData[0, 1] = _X.Y;
            this.fData[0, 2] = _X.Z;


            this.fData[1, 0] = _Y.X;
            this.fData[1, 1] = _Y.Y;
            this.fData[1, 2] = _Y.Z;


            this.fData[2, 0] = _Z.X;
            this.fData[2, 1] = _Z.Y;
            this.fData[2, 2] = _Z.Z;


        }

        public Matrix3x3(Vector3 _X, Vector3 _Y, Vector3 _Z)
        {
            this.fData[0, 0] = _X.x;
            this.fData[0, 1] = _X.y;
            this.fData[0, 2] = _X.z;


            this.fData[1, 0] = _Y.x;
            this.fData[1, 1] = _Y.y;
            this.fData[1, 2] = _Y.z;


            this.fData[2, 0] = _Z.x;
            this.fData[2, 1] = _Z.y;
            this.fData[2, 2] = _Z.z;




        }
        /// <summary>
        /// Prints each row with four decimals in the current culture, after the type name that
        /// object.ToString returns.
        /// </summary>
        public override String ToString()
        {
            string sdata = "";
            for (long i = 0; i < 3; i++)
            {
                sdata += $"( {fData[i, 0]:F4} ; {fData[i, 1]:F4} ; {fData[i, 2]:F4} )";
            }

            return base.ToString() + "=(" + sdata + ")";
        }



        /// <summary>
        /// Az 1.Helyvektorbol a 2. es 3. vektor szogeben allo vektorrendszert ad vissza 
        /// </summary>
        public static Matrix3x3 CreateTrMatrix(Vector3 p1, Vector3 p2, Vector3 p3)
        {
            // e1 points from p1 to p2 and e2 from p1 to p3; their cross product e3 is the normal
            // of the plane through the three points.
            Vector3 e1 = p2.Subtract(p1);
            Vector3 e2 = p3.Subtract(p1);
            Vector3 e3 = e2.Cross(e1);
            // Rebuilding e2 as e1 × e3 makes it perpendicular to e1 within the plane, on the same
            // side as p3. For p1 (0,0,0), p2 (1,0,0) and p3 (0,1,0), this gives e3 = (0,0,-1) and
            // e2 = (0,1,0).
            e2 = e1.Cross(e3);

            e1.Normalize();
            e3.Normalize();
            e2.Normalize();


            // Rows are stored in the order e1, e3, e2, so the plane normal is the second row; the
            // example above yields rows (1,0,0), (0,0,-1), (0,1,0). Collinear points give zero
            // vectors for e3 and e2, and Normalize leaves them zero.
            return new Matrix3x3(e1, e3, e2);
        }



        /// <summary>
        ///    A mezi kis eltereseinek korrigalasa, igazitas fo iranyokra
        /// </summary>
        public void Correction()
        {
            // Classifies each row on its own; a row that matches no signed axis yields Nothing,
            // which then becomes a zero vector.
            SpecialDirection ex = dirX().SpecialDirectionTest();
            SpecialDirection ey = dirY().SpecialDirectionTest();
            SpecialDirection ez = dirZ().SpecialDirectionTest();

            Vector3 vx = Vector3.CreateSpecialVector(ex);
            Vector3 vy = Vector3.CreateSpecialVector(ey);
            Vector3 vz = Vector3.CreateSpecialVector(ez);

            // If any row failed to match, the whole matrix is left unchanged rather than partly
            // snapped.
            if (Vector3.IsNullVector(vx) || Vector3.IsNullVector(vy) || Vector3.IsNullVector(vz))
                return;

            // Snaps each row to its exact axis, so a row of (1, 0.003, 0) becomes (1,0,0).
            fData[0, 0] = vx.x; fData[0, 1] = vx.y; fData[0, 2] = vx.z;
            fData[1, 0] = vy.x; fData[1, 1] = vy.y; fData[1, 2] = vy.z;
            fData[2, 0] = vz.x; fData[2, 1] = vz.y; fData[2, 2] = vz.z;
        }




        /// <summary>
        /// Reads nine doubles in row-major order, starting with row 0. The reader must be
        /// positioned at the first value, and BinaryReader throws EndOfStreamException if the
        /// stream ends early.
        /// </summary>
        public void LoadFromStream(System.IO.BinaryReader Reader, int Version)
        {
            fData[0, 0] = Reader.ReadDouble();
            fData[0, 1] = Reader.ReadDouble();
            fData[0, 2] = Reader.ReadDouble();

            fData[1, 0] = Reader.ReadDouble();
            fData[1, 1] = Reader.ReadDouble();
            fData[1, 2] = Reader.ReadDouble();

            fData[2, 0] = Reader.ReadDouble();
            fData[2, 1] = Reader.ReadDouble();
            fData[2, 2] = Reader.ReadDouble();
        }



        /// <summary>
        /// General rotation matrix around the given axis, angle in radians
        /// </summary>
        /// <param name="Axis">Vector3</param>
        /// <param name="alfa">double</param>
        public void CreateAsRotMat(Vector3 Axis, double alfa)
        {
            // Axis is a copy of the caller's struct, so normalizing here does not change the
            // caller's vector. A zero axis stays zero and produces a matrix with c on the diagonal
            // and zeros elsewhere.
            Axis.Normalize();
            double x = Axis.x;
            double y = Axis.y;
            double z = Axis.z;
            double c = Math.Cos(alfa);
            double s = Math.Sin(alfa);
            // The entries follow the axis-angle (Rodrigues) form, where 1 + (1-c)(x²-1) equals c +
            // (1-c)x². Applied with Multiply or VectorX, the rotation is counterclockwise when
            // looking down the axis: axis Z with alfa π/2 sets fData[1,0] = 1 and fData[0,1] = -1,
            // which sends (1,0,0) to (0,1,0).
            this.fData[0, 0] = 1.0 + (1.0 - c) * (x * x - 1.0);
            this.fData[1, 0] = z * s + (1.0 - c) * x * y;
            this.fData[2, 0] = -y * s + (1.0 - c) * x * z;
            this.fData[0, 1] = -z * s + (1.0 - c) * x * y;
            this.fData[1, 1] = 1.0 + (1.0 - c) * (y * y - 1.0);
            this.fData[2, 1] = x * s + (1.0 - c) * y * z;
            this.fData[0, 2] = y * s + (1.0 - c) * x * z;
            this.fData[1, 2] = -x * s + (1.0 - c) * y * z;
            this.fData[2, 2] = 1.0 + (1.0 - c) * (z * z - 1.0);

        }


        /// <summary>
        /// Standard product this × other: entry (i,j) is row i of this dotted with column j of
        /// other. Applying the result to a vector applies other first and then this.
        /// </summary>
        public Matrix3x3 MatMatX(Matrix3x3 other)
        {
            Matrix3x3 NewM = new Matrix3x3();
            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    NewM.fData[i, j] = 0.0;
                    for (int k = 0; k < 3; k++)
                    {
                        NewM.fData[i, j] += this.fData[i, k] * other.fData[k, j];
                    }

                }
            }

            return NewM;
        }

        /// <summary>
        /// The operators forward to VectorX and MatMatX, so m * v and A * B give the same results
        /// as those methods.
        /// </summary>
        public static XYZ operator *(Matrix3x3 m, XYZ A)
        {
            return m.VectorX(A);
        }

        public static Matrix3x3 operator *(Matrix3x3 A, Matrix3x3 B)
        {
            return A.MatMatX(B);
        }

       




        /// <summary>
        /// Same row-dot-vector product as GlobToLoc(XYZ): component i is row i dotted with V.
        /// </summary>
        public XYZ VectorX(XYZ V)
        {
            Vector3 S;
            S = new Vector3();
            Vector3 V1;
            V1 = new Vector3(V.X, V.Y, V.Z);

            for (int i = 0; i < 3; i++)
            {
                S.SetItem(i, 0.0);
                for (int j = 0; j < 3; j++)
                {
                    S.SetItem(i, (S.GetItem(i) + this.fData[i, j] * V1.GetItem(j)));
                }
            }
            return new XYZ(S.x, S.y, S.z);
        }

        /// <summary>
        /// Rotates point P about O, in the same way as Vector3.Rotate but on XYZ values.
        /// </summary>
        public XYZ Rotate(XYZ O, XYZ P)
        {
            XYZ V = P.Subtract(O);
            XYZ newV = this.VectorX(V);
            return newV.Add(O);
        }

        /// <summary>
        /// Columns become rows: column 0 of this becomes row 0 of the result. When the rows are
        /// orthonormal, the transpose is the inverse.
        /// </summary>
        public Matrix3x3 Transpose()
        {
            Vector3 V1;
            V1 = new Vector3();
            Vector3 V2;
            V2 = new Vector3(); 
            Vector3 V3;
            V3 = new Vector3();

            V1.Create(this.fData[0, 0], this.fData[1, 0], this.fData[2, 0]);
            V2.Create(this.fData[0, 1], this.fData[1, 1], this.fData[2, 1]);
            V3.Create(this.fData[0, 2], this.fData[1, 2], this.fData[2, 2]);


            return new Matrix3x3(V1, V2, V3);

        }

        /// <summary>
        /// Projects a global vector onto each row axis to give its local coordinates. No origin is
        /// involved, so this fits directions, or frames that share the global origin.
        /// </summary>
        public XYZ GlobToLoc(XYZ a)
        {
            Vector3 V = new Vector3() { x = a.X, y = a.Y, z = a.Z };
            Vector3 W = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double R = W.GetItem(i) + V.GetItem(j) * this.fData[i, j];
                    W.SetItem(i, R);
                }
            }
            return new XYZ(W.x, W.y, W.z);
        }

        /// <summary>
        /// Same as the XYZ overload, but replaces a in place through ref.
        /// </summary>
        public void GlobToLoc(ref Vector3 a)
        {
            Vector3 V = new Vector3() { x = a.x, y = a.y, z = a.z };
            Vector3 W = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double R = W.GetItem(i) + V.GetItem(j) * this.fData[i, j];
                    W.SetItem(i, R);
                }
            }
            a = new Vector3() { x = W.x, y = W.y, z = W.z };
        }

        /// <summary>
        /// Multiplies by the transpose, so the result is the sum of the rows weighted by the
        /// matching local coordinates. With rows (0,1,0), (-1,0,0), (0,0,1), local (1,0,0) maps
        /// back to global (0,1,0). This undoes GlobToLoc when the rows are orthonormal.
        /// </summary>
        public void LocToGlob(ref XYZ a)
        {
            Vector3 V = new Vector3() { x = a.X, y = a.Y, z = a.Z };
            Vector3 W = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double R = W.GetItem(i) + V.GetItem(j) * this.fData[j, i];
                    W.SetItem(i, R);
                }
            }
            a = new XYZ(W.x, W.y, W.z);

        }
        
        /// <summary>
        /// Vector3 counterpart of the overload above; it updates a in place.
        /// </summary>
        public void LocToGlob(ref Vector3 a)
        {
            Vector3 V = new Vector3() { x = a.x, y = a.y, z = a.z };
            Vector3 W = new Vector3() { x = 0.0, y = 0.0, z = 0.0 };

            for (int i = 0; i < 3; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    double R = W.GetItem(i) + V.GetItem(j) * this.fData[j, i];
                    W.SetItem(i, R);
                }
            }
            a = new Vector3() { x = W.x, y = W.y, z = W.z };

        }

        /// <summary>
        /// dirX, dirY and dirZ return rows 0, 1 and 2, which are the local axis directions.
        /// </summary>
        public Vector3 dirX()
        {
            return new Vector3() { x = fData[0, 0], y = fData[0, 1], z = fData[0, 2] };
        }

        public Vector3 dirY()
        {
            return new Vector3() { x = fData[1, 0], y = fData[1, 1], z = fData[1, 2] };
        }

        internal Vector3 dirZ()
        {
            return new Vector3() { x = fData[2, 0], y = fData[2, 1], z = fData[2, 2] };
        }
    }

    /// <summary>
    /// The upper-left 3x3 block holds the axis rows as in Matrix3x3, row 3 holds the origin in
    /// columns 0..2, and fData[3,3] is 1. The constructors leave column 3 of rows 0..2 at zero,
    /// while LoadFromStream fills all sixteen entries.
    /// </summary>
    public class Matrix4x4
    {
        internal readonly double[,] fData = new double[4, 4];
        /// <summary>
        /// Leaves every entry at zero, including fData[3,3].
        /// </summary>
        internal Matrix4x4() { }

        internal static Matrix4x4 Identity()
        {
            // Identity rotation with a zero origin, so IsIdentity returns true for it.
            return new Matrix4x4(Matrix3x3.Identity(), XYZ.Zero);
        }

        internal Matrix4x4(XYZ _X, XYZ _Y, XYZ _Z, XYZ _Origin)
        {
            fData[0, 0] = _X.X;
            fData[0, 1] = _X.Y;
            fData[0, 2] = _X.Z;
            fData[1, 0] = _Y.X;
            fData[1, 1] = _Y.Y;
            fData[1, 2] = _Y.Z;
            fData[2, 0] = _Z.X;
            fData[2, 1] = _Z.Y;
            fData[2, 2] = _Z.Z;
            fData[3, 0] = _Origin.X;
            fData[3, 1] = _Origin.Y;
            fData[3, 2] = _Origin.Z;
            fData[3, 3] = 1;
        }

        internal Matrix4x4(Matrix3x3 _M3, XYZ _Origin)
        {
            fData[0, 0] = _M3.fData[0, 0];
            fData[0, 1] = _M3.fData[0, 1];
            fData[0, 2] = _M3.fData[0, 2];
            fData[1, 0] = _M3.fData[1, 0];
            fData[1, 1] = _M3.fData[1, 1];
            fData[1, 2] = _M3.fData[1, 2];
            fData[2, 0] = _M3.fData[2, 0];
            fData[2, 1] = _M3.fData[2, 1];
            fData[2, 2] = _M3.fData[2, 2];
            fData[3, 0] = _Origin.X;
            fData[3, 1] = _Origin.Y;
            fData[3, 2] = _Origin.Z;
            fData[3, 3] = 1;
        }
        /// <summary>
        /// Unlike Matrix3x3, prints all four columns using the default double formatting.
        /// </summary>
        public override String ToString()
        {
            string sdata = "";
            for (long i = 0; i < 4; i++)
            {
                sdata += "( " + fData[i, 0] + " ; " + fData[i, 1] + " ; " + fData[i, 2] + " ; " + fData[i, 3] + " )";
            }

            return base.ToString() + "=(" + sdata + ")";
        }



        /// <summary>
        /// Converts each point in place: subtract the origin stored in row 3, then project onto the
        /// axis rows. With origin (10,0,0) and identity axes, point (12,3,0) becomes (2,3,0). The
        /// list must be writable, because each element is replaced.
        /// </summary>
        internal void GlobToLoc(ref IList<XYZ> a)
        {

            Vector3 GlobalOrigin = new Vector3() { x = -this.fData[3, 0], y = -this.fData[3, 1], z = -this.fData[3, 2] };
            for (int i = 0; i < a.Count; i++)
            {
                Vector3 aa = new Vector3() { x = a[i].X, y = a[i].Y, z = a[i].Z };
                aa.AddToMe(GlobalOrigin);
                aa = aa.Multiply(this);
                a[i] = new XYZ(aa.x, aa.y, aa.z);
            }
        }

        /// <summary>
        /// Single-point form of the list overload above.
        /// </summary>
        internal void GlobToLoc(ref XYZ a)
        {
            Vector3 GlobalOrigin = new Vector3() { x = -this.fData[3, 0], y = -this.fData[3, 1], z = -this.fData[3, 2] };

            Vector3 aa = new Vector3() { x = a.X, y = a.Y, z = a.Z };
            aa.AddToMe(GlobalOrigin);
            aa = aa.Multiply(this);
            a = new XYZ(aa.x, aa.y, aa.z);

        }


        /// <summary>
        /// Inverse of GlobToLoc for orthonormal axes: multiply by the transposed axes, then add the
        /// origin, so local (2,3,0) returns to (12,3,0) in the example above. Multiply reads only
        /// the upper 3x3 block of the transpose, so the origin moving into column 3 does not affect
        /// the result.
        /// </summary>
        internal void LocToGlob(ref XYZ a)
        {
            Matrix4x4 MT = this.TransPose();

            Vector3 GlobalLocaton = new Vector3() { x = this.fData[3, 0], y = this.fData[3, 1], z = this.fData[3, 2] };

            Vector3 aa = new Vector3() { x = a.X, y = a.Y, z = a.Z };
            aa = aa.Multiply(MT);
            aa.AddToMe(GlobalLocaton);
            a = new XYZ(aa.x, aa.y, aa.z);
        }

        

        /// <summary>
        /// Transposes all sixteen entries, origin included, and returns a new matrix; this one is
        /// not changed.
        /// </summary>
        internal Matrix4x4 TransPose()
        {
            Matrix4x4 newM = new Matrix4x4();

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    newM.fData[i, j] = this.fData[j, i];
                }
            }

            return newM;

        }

        /// <summary>
        /// Checks all sixteen entries with a tolerance, so a nonzero origin or a nonzero column 3
        /// makes the result false.
        /// </summary>
        internal bool IsIdentity()
        {
            return
                Math.Abs(1.0 - this.fData[0, 0]) < 1e-05 &&
                Math.Abs(this.fData[0, 1]) < 1e-05 &&
                Math.Abs(this.fData[0, 2]) < 1e-05 &&
                Math.Abs(this.fData[0, 3]) < 1e-05 &&

                Math.Abs(this.fData[1, 0]) < 1e-05 &&
                Math.Abs(1.0 - this.fData[1, 1]) < 1e-05 &&
                Math.Abs(this.fData[1, 2]) < 1e-05 &&
                Math.Abs(this.fData[1, 3]) < 1e-05 &&

                Math.Abs(this.fData[2, 0]) < 1e-05 &&
                Math.Abs(this.fData[2, 1]) < 1e-05 &&
                Math.Abs(1.0 - this.fData[2, 2]) < 1e-05 &&
                Math.Abs(this.fData[2, 3]) < 1e-05 &&

                Math.Abs(this.fData[3, 0]) < 1e-05 &&
                Math.Abs(this.fData[3, 1]) < 1e-05 &&
                Math.Abs(this.fData[3, 2]) < 1e-05 &&
                Math.Abs(1.0 - this.fData[3, 3]) < 1e-05;
        }


        /// <summary>
        /// Rows 0..2 as axis directions, the same as the Matrix3x3 accessors.
        /// </summary>
        public Vector3 dirX()
        {
            return new Vector3() { x = this.fData[0, 0], y = this.fData[0, 1], z = this.fData[0, 2] };
        }

        public Vector3 dirY()
        {
            return new Vector3() { x = this.fData[1, 0], y = this.fData[1, 1], z = this.fData[1, 2] };
        }

        internal Vector3 dirZ()
        {
            return new Vector3() { x = this.fData[2, 0], y = this.fData[2, 1], z = this.fData[2, 2] };
        }


        /// <summary>
        /// Reads sixteen doubles row by row, the four columns of each row in turn, so column 3 and
        /// fData[3,3] are overwritten as well.
        /// </summary>
        public void LoadFromStream(System.IO.BinaryReader Reader, int Version)
        {
            this.fData[0, 0] = Reader.ReadDouble();
            this.fData[0, 1] = Reader.ReadDouble();
            this.fData[0, 2] = Reader.ReadDouble();
            this.fData[0, 3] = Reader.ReadDouble();

            this.fData[1, 0] = Reader.ReadDouble();
            this.fData[1, 1] = Reader.ReadDouble();
            this.fData[1, 2] = Reader.ReadDouble();
            this.fData[1, 3] = Reader.ReadDouble();

            this.fData[2, 0] = Reader.ReadDouble();
            this.fData[2, 1] = Reader.ReadDouble();
            this.fData[2, 2] = Reader.ReadDouble();
            this.fData[2, 3] = Reader.ReadDouble();

            this.fData[3, 0] = Reader.ReadDouble();
            this.fData[3, 1] = Reader.ReadDouble();
            this.fData[3, 2] = Reader.ReadDouble();
            this.fData[3, 3] = Reader.ReadDouble();
        }
    }

   
}

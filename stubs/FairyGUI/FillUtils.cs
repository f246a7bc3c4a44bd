// Stand-in for FairyGUI's FillUtils, the image fill geometry (replacement for the FairyGUI library).
using System;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Writes the vertices and uvs of the filled part of a quad (vertRect / uvRect, y growing downwards
    /// from "Top"). Horizontal and vertical fills give 4 points; radial fills give 4 points per quarter
    /// (90: 4, 180: 8, 360: 16). Arrays shorter than that receive what fits.
    /// </summary>
    public class FillUtils
    {
        static void Put(float nx, float ny, Rect vr, Rect ur, Vector3[] verts, Vector2[] uv, int index)
        {
            if (verts != null && index < verts.Length)
                verts[index] = new Vector3(vr.x + nx * vr.width, vr.y + ny * vr.height, 0);
            if (uv != null && index < uv.Length)
                uv[index] = new Vector2(ur.x + nx * ur.width, ur.y + ny * ur.height);
        }

        static void Box(float x0, float y0, float x1, float y1, Rect vr, Rect ur, Vector3[] verts, Vector2[] uv)
        {
            Put(x0, y1, vr, ur, verts, uv, 0);
            Put(x0, y0, vr, ur, verts, uv, 1);
            Put(x1, y0, vr, ur, verts, uv, 2);
            Put(x1, y1, vr, ur, verts, uv, 3);
        }

        public static void FillHorizontal(OriginHorizontal origin, float amount, Rect vertRect, Rect uvRect, Vector3[] verts, Vector2[] uv)
        {
            amount = ToolSet.Clamp01(amount);
            if (origin == OriginHorizontal.Left)
                Box(0, 0, amount, 1, vertRect, uvRect, verts, uv);
            else
                Box(1 - amount, 0, 1, 1, vertRect, uvRect, verts, uv);
        }

        public static void FillVertical(OriginVertical origin, float amount, Rect vertRect, Rect uvRect, Vector3[] verts, Vector2[] uv)
        {
            amount = ToolSet.Clamp01(amount);
            if (origin == OriginVertical.Top)
                Box(0, 0, 1, amount, vertRect, uvRect, verts, uv);
            else
                Box(0, 1 - amount, 1, 1, vertRect, uvRect, verts, uv);
        }

        /// <summary>
        /// One quarter sweep around the corner (fx, fy) of the sub-rectangle (x0, y0, w, h): the swept
        /// area as 4 points (a triangle repeats its last point).
        /// </summary>
        static void Quarter(float amount, bool clockwise, float x0, float y0, float w, float h, bool fx, bool fy,
            Rect vr, Rect ur, Vector3[] verts, Vector2[] uv, int start)
        {
            amount = ToolSet.Clamp01(amount);
            bool startAlongY = (fx ^ fy) ^ !clockwise;
            var px = new float[4];
            var py = new float[4];
            if (amount > 0)
            {
                float t = (float)Math.Tan(amount * Math.PI / 2);
                px[1] = 1;
                if (t <= 1)
                {
                    px[2] = px[3] = 1;
                    py[2] = py[3] = t;
                }
                else
                {
                    px[2] = 1;
                    py[2] = 1;
                    px[3] = 1 / t;
                    py[3] = 1;
                }
            }
            for (int i = 0; i < 4; ++i)
            {
                float a = startAlongY ? py[i] : px[i], b = startAlongY ? px[i] : py[i];
                if (fx) a = 1 - a;
                if (fy) b = 1 - b;
                Put(x0 + a * w, y0 + b * h, vr, ur, verts, uv, start + i);
            }
        }

        public static void FillRadial90(Origin90 origin, float amount, bool clockwise, Rect vertRect, Rect uvRect, Vector3[] verts, Vector2[] uv)
        {
            bool fx = origin == Origin90.TopRight || origin == Origin90.BottomRight;
            bool fy = origin == Origin90.BottomLeft || origin == Origin90.BottomRight;
            Quarter(amount, clockwise, 0, 0, 1, 1, fx, fy, vertRect, uvRect, verts, uv, 0);
        }

        // Quarter cells: x0, y0, w, h, origin on the right, origin at the bottom.
        static readonly float[] RightHalf = { 0.5f, 0, 0.5f, 1 }, LeftHalf = { 0, 0, 0.5f, 1 },
            TopHalf = { 0, 0, 1, 0.5f }, BottomHalf = { 0, 0.5f, 1, 0.5f },
            TR = { 0.5f, 0, 0.5f, 0.5f }, BR = { 0.5f, 0.5f, 0.5f, 0.5f }, BL = { 0, 0.5f, 0.5f, 0.5f }, TL = { 0, 0, 0.5f, 0.5f };

        static void Sweep(float[][] cells, bool[] fxs, bool[] fys, float amount, bool clockwise, Rect vr, Rect ur, Vector3[] verts, Vector2[] uv)
        {
            int n = cells.Length;
            amount = ToolSet.Clamp01(amount);
            for (int k = 0; k < n; ++k)
            {
                int i = clockwise ? k : n - 1 - k;
                var c = cells[i];
                Quarter(amount * n - k, clockwise, c[0], c[1], c[2], c[3], fxs[i], fys[i], vr, ur, verts, uv, k * 4);
            }
        }

        public static void FillRadial180(Origin180 origin, float amount, bool clockwise, Rect vertRect, Rect uvRect, Vector3[] verts, Vector2[] uv)
        {
            switch (origin)
            {
                case Origin180.Top:
                    Sweep(new[] { RightHalf, LeftHalf }, new[] { false, true }, new[] { false, false }, amount, clockwise, vertRect, uvRect, verts, uv);
                    break;
                case Origin180.Bottom:
                    Sweep(new[] { LeftHalf, RightHalf }, new[] { true, false }, new[] { true, true }, amount, clockwise, vertRect, uvRect, verts, uv);
                    break;
                case Origin180.Left:
                    Sweep(new[] { TopHalf, BottomHalf }, new[] { false, false }, new[] { true, false }, amount, clockwise, vertRect, uvRect, verts, uv);
                    break;
                default:
                    Sweep(new[] { BottomHalf, TopHalf }, new[] { true, true }, new[] { false, true }, amount, clockwise, vertRect, uvRect, verts, uv);
                    break;
            }
        }

        public static void FillRadial360(Origin360 origin, float amount, bool clockwise, Rect vertRect, Rect uvRect, Vector3[] verts, Vector2[] uv)
        {
            // Clockwise from the top: TR, BR, BL, TL, each swept around the centre.
            var ring = new[] { TR, BR, BL, TL };
            var fxs = new[] { false, false, true, true };
            var fys = new[] { true, false, false, true };
            int first = origin == Origin360.Top ? 0 : origin == Origin360.Right ? 1 : origin == Origin360.Bottom ? 2 : 3;
            if (!clockwise)
                first = (first + 3) % 4;
            var cells = new float[4][];
            var cfx = new bool[4];
            var cfy = new bool[4];
            for (int k = 0; k < 4; ++k)
            {
                // Stored in clockwise order so that Sweep can walk it either way from the start cell.
                int i = clockwise ? (first + k) % 4 : (first + 1 + k) % 4;
                cells[k] = ring[i];
                cfx[k] = fxs[i];
                cfy[k] = fys[i];
            }
            Sweep(cells, cfx, cfy, amount, clockwise, vertRect, uvRect, verts, uv);
        }
    }
}

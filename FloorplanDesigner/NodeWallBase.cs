/*
 * Abstract wall node drawn as one straight horizontal or vertical line with a pen of the wall
 * width. A wall is either built at once from a start point and a length, or drawn interactively:
 * StartCreate raises a creation flag, Draw shows a preview while it is set, and CompleteCreate
 * snaps the bounds to a strip centred on the start point and fixes the orientation. Handles and
 * hit tests follow that orientation, and orientation and width are persisted after the base data.
 */
using System;
using System.Collections.Generic;
using MindFusion.Diagramming;
using System.Drawing;
using System.IO;
using System.Xml;
using MindFusion.Diagramming.WinForms;
using MindFusion.Drawing;

namespace FloorplanDesigner
{
    public abstract class NodeWallBase : NodeItemBase
    {
        /// <summary>
        /// XML key names; reading uses the same keys as writing, so changing them stops saved
        /// values from loading.
        /// </summary>
        private const string CIsVertical = "IsVertical";
        private const string CWallWidth = "WallWidth";

        private bool _isVertical;
        private float _wallWidth;
        /// <summary>
        /// True only between StartCreate and CompleteCreate, while Draw shows the preview path.
        /// </summary>
        private bool _isCreation;
        /// <summary>
        /// Set only by the constructor and used to align the wall during creation; it is neither
        /// copied nor persisted.
        /// </summary>
        private PointF _startPoint;

        public bool IsVertical
        {
            get { return _isVertical; }
        }

        public float WallWidth
        {
            get { return _wallWidth; }
        }

        /// <summary>
        /// Copies orientation and width; the start point and creation flag keep their defaults, so
        /// a copy draws as an already created wall.
        /// </summary>
        protected NodeWallBase(NodeWallBase copyFrom)
            : base(copyFrom)
        {
            _isVertical = copyFrom._isVertical;
            _wallWidth = copyFrom._wallWidth;
        }

        /// <summary>
        /// A zero length leaves Bounds and orientation unset for interactive creation and ignores
        /// isVertical; a negative length throws. For example, width 7, start (100,50), length 200
        /// and vertical give left 96.5, top 46.5, right 103.5 and bottom 253.5.
        /// </summary>
        protected NodeWallBase(System.Drawing.Color wallColor, float wallWidth, PointF startPoint, int initialWallLength, bool isVertical)
        {
            _startPoint = startPoint;
            _wallWidth = wallWidth;
            Pen = new MindFusion.Drawing.Pen(wallColor, wallWidth);
            Brush = new MindFusion.Drawing.SolidBrush(wallColor);
            HandlesStyle = HandlesStyle.Custom;

            if (initialWallLength != 0)
            {
                if (initialWallLength < 0)
                {
                    throw new ArgumentException("Wall length must be positive.", "initialWallLength");
                }

                _isVertical = isVertical;

                float halfWallWidth = wallWidth / 2;

                if (isVertical)
                {
                    Bounds = RectangleF.FromLTRB(startPoint.X - halfWallWidth, startPoint.Y - halfWallWidth, startPoint.X + halfWallWidth, startPoint.Y + initialWallLength + halfWallWidth);
                }
                else
                {
                    Bounds = RectangleF.FromLTRB(startPoint.X - halfWallWidth, startPoint.Y - halfWallWidth, startPoint.X + initialWallLength + halfWallWidth, startPoint.Y + halfWallWidth);
                }
            }
        }

        protected override void StartCreate(PointF startPoint)
        {
            base.StartCreate(startPoint);
            _isCreation = true;
        }

        /// <summary>
        /// While creating, the longer side of the current bounds picks the axis, with ties going
        /// horizontal. The line runs along the start point's X or Y and reaches half a width past
        /// both ends, which matches what CompleteCreate will set. After creation, the line runs
        /// half a width inside the left or top edge, which is the centre of a strip one wall width
        /// thick.
        /// </summary>
        public override void Draw(MindFusion.Drawing.IGraphics iGraphics, RenderOptions renderOptions)
        {
            PointF p1;
            PointF p2;
            float halfWallWidth = _wallWidth / 2;

            if (_isCreation)
            {
                if (Bounds.Height > Bounds.Width)
                {
                    p1 = new PointF(_startPoint.X, Bounds.Top - halfWallWidth);
                    p2 = new PointF(_startPoint.X, Bounds.Bottom + halfWallWidth);
                }
                else
                {
                    p1 = new PointF(Bounds.Left - halfWallWidth, _startPoint.Y);
                    p2 = new PointF(Bounds.Right + halfWallWidth, _startPoint.Y);
                }
            }
            else
            {
                if (_isVertical)
                {
                    p1 = new PointF(Bounds.X + halfWallWidth, Bounds.Top);
                    p2 = new PointF(Bounds.X + halfWallWidth, Bounds.Bottom);
                }
                else
                {
                    p1 = new PointF(Bounds.Left, Bounds.Y + halfWallWidth);
                    p2 = new PointF(Bounds.Right, Bounds.Y + halfWallWidth);
                }
            }

            using (System.Drawing.Pen iPen = Pen.CreateGdiPen())
            {
                iGraphics.DrawLine(iPen, p1.X, p1.Y, p2.X, p2.Y);
            }
        }

        /// <summary>
        /// Negative end coordinates are clamped to zero before the base call, so a wall cannot end
        /// at a negative X or Y.
        /// </summary>
        protected override void CompleteCreate(PointF endPoint)
        {
            if (endPoint.X < 0 || endPoint.Y < 0)
            {
                endPoint = new PointF(Math.Max(endPoint.X, 0), Math.Max(endPoint.Y, 0));
            }
            base.CompleteCreate(endPoint);

            float halfWallWidth = _wallWidth / 2;

            // Orientation comes from the longer side, with ties going horizontal. The cross axis
            // becomes a wall-width strip centred on the start coordinate, and each end grows by
            // half a width. For example, bounds 30 wide and 200 tall with width 7 become vertical,
            // 7 wide and 207 tall.
            if (Bounds.Height > Bounds.Width)
            {
                _isVertical = true;
                Bounds = RectangleF.FromLTRB(_startPoint.X - halfWallWidth, Bounds.Y - halfWallWidth, _startPoint.X + halfWallWidth, Bounds.Bottom + halfWallWidth);
            }
            else
            {
                _isVertical = false;
                Bounds = RectangleF.FromLTRB(Bounds.X - halfWallWidth, _startPoint.Y - halfWallWidth, Bounds.Right + halfWallWidth, _startPoint.Y + halfWallWidth);
            }

            _isCreation = false;
        }

        /// <summary>
        /// Puts handles at the centre and at both axis ends, the same points HitTestHandle checks.
        /// </summary>
        public override void DrawHandles(MindFusion.Drawing.IGraphics iGraphics, HandlesVisualStyle handlesVisualStyle, RenderOptions renderOptions)
        {
            List<PointF> points = new List<PointF>(3);
            float centerX = Bounds.Left + (Bounds.Width / 2);
            float centerY = Bounds.Top + (Bounds.Height / 2);
            points.Add(new PointF(centerX, centerY));
            if (_isVertical)
            {
                points.Add(new PointF(centerX, Bounds.Top));
                points.Add(new PointF(centerX, Bounds.Bottom));
            }
            else
            {
                points.Add(new PointF(Bounds.Left, centerY));
                points.Add(new PointF(Bounds.Right, centerY));
            }

            DrawHandles(points, iGraphics, handlesVisualStyle, Parent.AdjustmentHandlesSize);
        }

        /// <summary>
        /// Only a selected wall reports handles, and it returns null when none is near. Tests run
        /// in order, so the top or left end beats the move handle, which beats the bottom or right
        /// end on a very short wall.
        /// </summary>
        public override AdjustmentHandle HitTestHandle(System.Drawing.PointF mousePoint)
        {
            EHandleId result = EHandleId.eUnknown;
            if (Selected)
            {
                float centerX = Bounds.Left + (Bounds.Width / 2);
                float centerY = Bounds.Top + (Bounds.Height / 2);

                if (_isVertical)
                {
                    if (TestForNear(mousePoint, centerX, Bounds.Top))
                    {
                        result = EHandleId.eTopCenter;
                    }
                    else if (TestForNear(mousePoint, centerX, centerY))
                    {
                        result = EHandleId.eMoveHandle;
                    }
                    else if (TestForNear(mousePoint, centerX, Bounds.Bottom))
                    {
                        result = EHandleId.eBottomCenter;
                    }
                }
                else
                {
                    if (TestForNear(mousePoint, Bounds.Left, centerY))
                    {
                        result = EHandleId.eLeftCenter;
                    }
                    else if (TestForNear(mousePoint, centerX, centerY))
                    {
                        result = EHandleId.eMoveHandle;
                    }
                    else if (TestForNear(mousePoint, Bounds.Right, centerY))
                    {
                        result = EHandleId.eRightCenter;
                    }
                }
            }

            if (result != EHandleId.eUnknown)
            {
                return new NodeAdjustmentHandle(result);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Reads base data, then orientation, then width, which is the order SaveTo writes;
        /// changing either order breaks binary loading.
        /// </summary>
        protected override void LoadFrom(BinaryReader binaryReader, PersistContext persistContext)
        {
            base.LoadFrom(binaryReader, persistContext);

            _isVertical = binaryReader.ReadBoolean();
            _wallWidth = binaryReader.ReadSingle();
        }

        protected override void LoadFromXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            base.LoadFromXml(xmlElement, persistContext);

            _isVertical = persistContext.ReadBool(CIsVertical, xmlElement);
            _wallWidth = persistContext.ReadFloat(CWallWidth, xmlElement);
        }

        protected override void SaveTo(BinaryWriter binaryWriter, PersistContext persistContext)
        {
            base.SaveTo(binaryWriter, persistContext);

            binaryWriter.Write(_isVertical);
            binaryWriter.Write(_wallWidth);
        }

        protected override void SaveToXml(XmlElement xmlElement, XmlPersistContext persistContext)
        {
            base.SaveToXml(xmlElement, persistContext);

            persistContext.WriteBool(_isVertical, CIsVertical, xmlElement);
            persistContext.WriteFloat(_wallWidth, CWallWidth, xmlElement);
        }
    }
}

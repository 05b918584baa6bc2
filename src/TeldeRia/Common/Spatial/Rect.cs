/*
 * Rectangle polygon whose four corners are added through AddVertex as X/Z pairs, centred on the
 * origin or a given point; its size and centre are kept so Clone can rebuild it.
 */
using ScriptRuntime;
using System.Collections.Generic;

namespace TeldeRia.Common.Spatial
{
    public class Rect : Polygon
    {
        /// <summary>
        /// Rect只按照width和height往上加节点
        /// </summary>
        float width_;
        float height_;
        Vector3 pos_;
		// 以原点为中点的矩形
		public Rect(float width, float height) 
		{
            width_ = width;
            height_ = height;
            relation_vertex_ = new List<Vector3>();      // 相对坐标集合
            world_vertex_ = new List<Vector3>();
            // Corner order is (-x,+z), (-x,-z), (+x,-z), (+x,+z); width 4 and height 2 give
            // (-2,1), (-2,-1), (2,-1), (2,1).
            AddVertex(-width / 2f,  height / 2f);
            AddVertex(-width / 2f, -height / 2f);
            AddVertex( width / 2f, -height / 2f);
            AddVertex( width / 2f,  height / 2f);
        }
		// 中点坐标，宽度，高度
        public Rect(Vector3 pos, float width, float height)
        {
            width_ = width;
            height_ = height;
            pos_ = pos;
            relation_vertex_ = new List<Vector3>();      // 相对坐标集合
            world_vertex_ = new List<Vector3>();
            // Only pos.X and pos.Z shift the corners; pos.Y is kept in pos_ but moves no vertex.
            AddVertex(pos.X - width / 2f, pos.Z + height / 2f);
            AddVertex(pos.X - width / 2f, pos.Z - height / 2f);
            AddVertex(pos.X + width / 2f, pos.Z - height / 2f);
            AddVertex(pos.X + width / 2f, pos.Z + height / 2f);
        }

        public override PolygonType GetPolygonType()
        {
            return PolygonType.kPolygonRect;
        }

        //克隆
        public override object Clone()
        {
            // A rect made without a centre keeps pos_ at zero, which gives the same corners.
            return new Rect(pos_, width_, height_);
        }

        public float width() { return width_; }
        public float height() { return height_;  }
	}
}

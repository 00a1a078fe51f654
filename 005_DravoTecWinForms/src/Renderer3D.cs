/*
 * Draws chart shapes that look three-dimensional onto an IGraphicsEx surface: boxes, trapezoids,
 * cylinders, cones, pyramids, spheres and pie slices. Each shape method turns Point3D corners into
 * screen points through Project. Project uses a fixed oblique shift when the attributes are not
 * rotated, and otherwise uses the attributes' rotation plus the perspective, scale and offset that
 * SelectView fitted to the client rectangle. SelectColor must run before a shape is drawn, because
 * it builds the face brushes and pens that the shape methods read from fields. ReleaseResources
 * disposes those brushes and pens; it is called from EndPaint, from Dispose and at the start of
 * the next SelectColor. Whether a face is drawn depends on the sign of its projected normal from
 * IsPlaneVisible, and with 3D disabled most shapes fall back to flat 2D drawing.
 */
namespace DravoTec.WinForms
{
	using System;
	using System.ComponentModel.Design;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	
	/// <summary>
	/// Holds one color's set of brushes and pens at a time, together with the view fitting from the
	/// last SelectView, so calls for one paint pass share this state.
	/// </summary>
	internal sealed class Renderer3D: DravoTec.WinForms.Internal.IEngine3D,IDisposable
	{
		/// <summary>
		/// In the non-rotated projection a point moves right by z times this factor and up by z
		/// times the Y factor; for z=100 that is a shift of 35 pixels each way.
		/// </summary>
		internal const double ObliqueFactorX=0.35355;
		internal const double ObliqueFactorY=0.35355;
		const int MaxSides=32;
		/// <summary>
		/// In Trapezoid with the Horizontal flag, the face bits under this mask change places: bits
		/// in HighSwapFaces move down two positions into LowSwapFaces, and bits in LowSwapFaces
		/// move up two.
		/// </summary>
		const DravoTec.WinForms.Internal.Face SwappedFaceMask=(DravoTec.WinForms.Internal.Face)0x3C0000;
		const int LowSwapFaces=0xC0000;
		const int HighSwapFaces=0x300000;
		/// <summary>
		/// Trapezoid clears these face bits when 3D is disabled, so the flat drawing skips them.
		/// </summary>
		const DravoTec.WinForms.Internal.Face FlatClearedFaces=(DravoTec.WinForms.Internal.Face)0x3E0000;
		/// <summary>
		/// Trapezoid clears this bit, and LeftSideBorder below, once the matching side face has
		/// been drawn.
		/// </summary>
		const DravoTec.WinForms.Internal.Face RightSideBorder=(DravoTec.WinForms.Internal.Face)0x4000000;
		const DravoTec.WinForms.Internal.Face LeftSideBorder=(DravoTec.WinForms.Internal.Face)0x2000000;
		/// <summary>
		/// DrawRoundColumn and Pyramid pick the near and far cap from this bit and SecondCapFace,
		/// swapping the two when the shape runs in the negative axis direction.
		/// </summary>
		const DravoTec.WinForms.Internal.Face FirstCapFace=(DravoTec.WinForms.Internal.Face)0x100000;
		const DravoTec.WinForms.Internal.Face SecondCapFace=(DravoTec.WinForms.Internal.Face)0x200000;
		/// <summary>
		/// Shared settings object: angles, rotation flag, perspective, shadow mode and the 3D
		/// on/off switch are all read from here on every call.
		/// </summary>
		Attributes3D attributes;
		/// <summary>
		/// Center of the client rectangle set by SelectView; rotation in Transform is about this
		/// point.
		/// </summary>
		int centerX,centerY;
		/// <summary>
		/// Fit factors from SelectView, never above 1; the constructor starts them at 1 so
		/// ApplyScale changes nothing before the first fit.
		/// </summary>
		double scaleX,scaleY;
		/// <summary>
		/// offsetX/offsetY center the scaled projection in the client rectangle; maxZ/minZ are the
		/// projected depth range of the view box, which ApplyPerspective uses.
		/// </summary>
		int offsetX,offsetY,maxZ,minZ;
		/// <summary>
		/// Last color given to SelectColor; gradients, lighting and pyramid shading derive from it.
		/// </summary>
		Color activeColor;
		/// <summary>
		/// Owned by this renderer and replaced on each SelectColor. A null topFaceBrush is how
		/// Plane, DrawRoundColumn and Sphere learn that face shading is off.
		/// </summary>
		Brush frontFaceBrush,topFaceBrush,sideFaceBrush;
		/// <summary>
		/// lightBorderPen and darkBorderPen exist only in flat mode with a raised border effect;
		/// the face pens match their brushes so that face seams can be filled.
		/// </summary>
		Pen lightBorderPen,darkBorderPen,outlinePen,topFacePen,sideFacePen,frontFacePen;
		/// <summary>
		/// Pen position shared by MoveTo3D and LineTo3D, already projected to screen space.
		/// </summary>
		Point currentPoint;
		/// <summary>
		/// Built on first use in CreateGradientBrush and kept across colors, because
		/// ReleaseResources leaves it alone.
		/// </summary>
		Blend gradientBlend;


		/// <summary>
		/// Returns a renderer with 3D disabled, so Project passes x and y through unchanged and the
		/// shape methods take their flat paths.
		/// </summary>
		internal static Renderer3D CreateDefault() {
			Attributes3D attributes3D=new Attributes3D(null);
			Renderer3D p3d=new Renderer3D(attributes3D);
			attributes3D.AngleX=0;
			attributes3D.AngleY=0;
			attributes3D.Rotated=false;
			attributes3D.Enabled=false;
			return p3d;
		}
#region IEngine3D Members

		/// <summary>
		/// Center and offset stay zero and scale stays 1 until SelectView runs.
		/// </summary>
		public Renderer3D(Attributes3D attributes) {
			this.attributes=attributes;
			scaleX=1;
			scaleY=1;
		}
		/// <summary>
		/// Releases the current color's GDI+ objects; the renderer can still be used after a new
		/// SelectColor.
		/// </summary>
		void IDisposable.Dispose() {
			ReleaseResources();
		}
		int DravoTec.WinForms.Internal.IEngine3D.AngleX {
			get {
				return attributes.AngleX;
			}
		}
		int DravoTec.WinForms.Internal.IEngine3D.AngleY {
			get {
				return attributes.AngleY;
			}
		}
		bool DravoTec.WinForms.Internal.IEngine3D.Rotated {
			get {
				return attributes.Rotated;
			}
		}
		Shadow DravoTec.WinForms.Internal.IEngine3D.Shadow {
			get { return attributes.Shadow; }
		}

		/// <summary>
		/// When 3D is off, z is dropped. Otherwise the point is copied into a local before
		/// Transform, so the caller's point is left unchanged even though it is passed by ref.
		/// </summary>
		public Point Project(ref DravoTec.WinForms.Internal.Point3D p) {
			if(!attributes.Enabled) { return new Point(p.x,p.y); }
			DravoTec.WinForms.Internal.Point3D p3d=p;
			Transform(ref p3d);
			return new Point(p3d.x,p3d.y);
		}

		/// <summary>
		/// Projects only the first sCount points, so s may be longer than the polygon.
		/// </summary>
		public Point[] ProjectPoints(DravoTec.WinForms.Internal.Point3D[]s,int sCount) {
			Point[] pp=new Point[sCount];
			for(int i=0; i<sCount; ++i) pp[i]=Project(ref s[i]);
			return pp;
		}

		/// <summary>
		/// Rotated path: move the point to be relative to the center with y pointing up, rotate and
		/// apply perspective, move it back and flip y again, then scale and add the fitting offset.
		/// Scaling happens after the center is added back, so the shrink is toward the origin and
		/// offsetX/offsetY re-center it.
		/// </summary>
		public void Transform(ref DravoTec.WinForms.Internal.Point3D s) {
			if(attributes.Rotated) {
	
				s.x-=centerX;
				s.y=centerY-s.y;
			
				attributes.Rotate(ref s);
				this.ApplyPerspective(ref s);
				s.x+=centerX;
				s.y=centerY-s.y;
				this.ApplyScale(ref s);
				s.x+=offsetX;
				s.y+=this.offsetY;
			}
			else {
				// Oblique path, example (100,50,40): the z term is -100*F+100*F, which is 0
				// because both factors are equal; x becomes 100+14=114 and y becomes 50-14=36.
				int z=s.z;
				s.z+=(int)(-s.x*ObliqueFactorX+s.x*ObliqueFactorY);
				s.x+=(int)(z * ObliqueFactorY);
				s.y-=(int)(z * ObliqueFactorX);
			}
		}
		public void Resize(ref DravoTec.WinForms.Internal.RECT rc,int maxWidth,int maxHeight,int maxDepth) {
		}

		/// <summary>
		/// Fits the projection to the client rectangle by transforming the eight corners of the box
		/// spanned by the rectangle and minDepth..maxDepth, then deriving scale and offset from
		/// their projected bounds.
		/// </summary>
		public void SelectView(
			ref DravoTec.WinForms.Internal.RECT parentrc,
			ref DravoTec.WinForms.Internal.RECT clientrc,
			int minDepth,int maxDepth) {
			int minX,minY,maxX,maxY;
			DravoTec.WinForms.Internal.Point3D[] s=new DravoTec.WinForms.Internal.Point3D[8];
			double wConvf=0,hConvf=0;
			// Scale and offset are reset first so that the corner transforms below measure the raw
			// projection, not one fitted earlier.
			scaleY=scaleX=1;
			offsetY=offsetX=0;
			centerX=(clientrc.right+clientrc.left)/2;
			centerY=(clientrc.top+clientrc.bottom)/2;
			// Corners 0 to 3 lie on the top edge at both depths, and corners 4 to 7 copy them onto
			// the bottom edge.
			s[0].x=s[1].x=clientrc.left;
			s[0].y=s[1].y=s[2].y=s[3].y=clientrc.top;
			s[0].z=s[3].z=minDepth;s[1].z=s[2].z=maxDepth;s[3].x=s[2].x=clientrc.right;
			for(int i=4; i<8; ++i) {
				s[i].x=s[i-4].x;
				s[i].z=s[i-4].z;
				s[i].y=clientrc.bottom;
			}
			// The first corner seeds the bounds, the others extend them
			Transform(ref s[0]);
			// Since the bounds are seeded from a real corner, a value cannot be both above the max
			// and below the min, which is why the checks below use else-if.
			this.maxZ=this.minZ=s[0].z;
			minX=maxX=s[0].x;
			minY=maxY=s[0].y;
			for(int j=1; j<8; ++j) {
				Transform(ref s[j]);
				if(maxX<s[j].x)maxX=s[j].x;
				else if(minX>s[j].x)minX=s[j].x;
				if(maxY<s[j].y)maxY=s[j].y;
				else if(minY>s[j].y)minY=s[j].y;
				if(this.maxZ<s[j].z)this.maxZ=s[j].z;
				else if(this.minZ>s[j].z)this.minZ=s[j].z;
			}
			// A zero span leaves the factor at 0, and the scale for that axis then becomes 0.
			if(minX!=maxX) wConvf=(double)(clientrc.Width)/(double)(maxX-minX);
			if(minY!=maxY) hConvf=(double)(clientrc.Height)/(double)(maxY-minY);
			// Capped at 1, so the fit only shrinks the view and never enlarges it.
			wConvf=Math.Min(wConvf,1);
			hConvf=Math.Min(hConvf,1);
			// Example: client width 400 at left 0, projected x from -20 to 460. The factor is
			// 400/480≈0.833, the bounds become -16..383, and offsetX=(0+16+400-383)/2=16.
			minX=(int)(wConvf*minX);maxX=(int)(wConvf*maxX);
			minY=(int)(hConvf*minY);maxY=(int)(hConvf*maxY);
			// Splits the left and right slack evenly, so the scaled bounds end up centered in the
			// client rectangle.
			offsetX=(clientrc.left-minX+clientrc.right-maxX)/2;
			this.offsetY=(clientrc.bottom-maxY+clientrc.top-minY)/2;
			scaleX=wConvf;scaleY=hConvf;
		}
		/// <summary>
		/// Maps a direction vector into view space and reports whether its z is negative.
		/// SelectColor uses it for lighting and the shape methods use it to choose caps; center,
		/// scale and offset are not applied.
		/// </summary>
		public bool IsVisible(
			int x,int y,int z,
			out DravoTec.WinForms.Internal.Point3D output) {
			if(attributes.Rotated) {
				output.x=x;
				output.y=y;
				output.z=z;
				attributes.Rotate(ref output);
				this.ApplyPerspective(ref output);
			}
			else {
				// Fixed weights for the non-rotated case: (100,0,0) gives z=-50 and (0,100,0)
				// gives z=-75, so both count as visible.
				output.x=(int)(x*ObliqueFactorX);
				output.y=(int)(y*ObliqueFactorX);
				output.z=(-x/2)+z-y*3/4;
			}
			return output.z<0;
		}
		/// <summary>
		/// Transforms the first three vertices and takes the cross-product terms of the triangle
		/// they make; output.z is twice its signed screen area. Example: screen points
		/// (0,0),(10,0),(0,10), clockwise with y down, give z=-100, so the plane is visible. The
		/// vertex order therefore decides the result.
		/// </summary>
		public bool IsPlaneVisible(
			ref DravoTec.WinForms.Internal.Point3D[]s,
			out DravoTec.WinForms.Internal.Point3D output) {
			DravoTec.WinForms.Internal.Point3D[] pp=new DravoTec.WinForms.Internal.Point3D[3];
			for(int i=0; i<3; ++i) {
				pp[i]=s[i];
				Transform(ref pp[i]);
			}
			output.x=pp[0].y*(pp[1].z-pp[2].z)+
				pp[1].y*(pp[2].z-pp[0].z)+
				pp[2].y*(pp[0].z-pp[1].z);
			output.y=pp[0].z*(pp[1].x-pp[2].x)+
				pp[1].z*(pp[2].x-pp[0].x)+
				pp[2].z*(pp[0].x-pp[1].x);
			output.z=pp[0].x*(pp[2].y-pp[1].y)+
				pp[1].x*(pp[0].y-pp[2].y)+
				pp[2].x*(pp[1].y-pp[0].y);
			return output.z<0;
		}
		public void BeginPaint() {
		}
		/// <summary>
		/// Frees this color's brushes and pens; a following shape call needs SelectColor again
		/// before any shading.
		/// </summary>
		public void EndPaint() {
			ReleaseResources();
		}

		/// <summary>
		/// Always rebuilds the outline pen, then builds only the extra objects the current mode
		/// uses. With 3D off and no raised border, nothing else is built; with 3D on and no shadow,
		/// only the side brush is built, so topFaceBrush stays null and the shape methods draw
		/// unshaded.
		/// </summary>
		public void SelectColor(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			Brush inner,Color color,BorderEffect be) {
			activeColor=color;
			ReleaseResources();
			if(inner!=null) {
				this.outlinePen=AdornmentRenderer.CreatePen(inner);
			} else {
				this.outlinePen=new Pen(color);
			}
			if(!attributes.Enabled && be!=BorderEffect.Raised) return;
			if(attributes.Enabled && attributes.Shadow==Shadow.None) {
				this.sideFaceBrush=new SolidBrush(color);
				this.sideFacePen=AdornmentRenderer.CreatePen(this.sideFaceBrush);
				return;
			}
			// Rotated and not Fixed shadow: each axis direction goes through IsVisible and the
			// channels are scaled by (|z|+50)/100. For z=-35 that is 85/100, so a red of 200
			// becomes 170. Otherwise ColorPrepare supplies the side and top colors and
			// frontFaceBrush stays null.
			if(attributes.Enabled) {
				if(attributes.Shadow!=Shadow.Fixed && attributes.Rotated) {
					// Each face is lit by how much it turns towards the viewer
					int r=color.R,gr=color.G,b=color.B,alpha=color.A;
					DravoTec.WinForms.Internal.Point3D p;
					IsVisible(50,0,0,out p);
					p.z=Math.Abs(p.z)+50;
					this.sideFaceBrush=new SolidBrush(AdornmentRenderer.CloserColor(alpha,r*p.z/100,gr*p.z/100,b*p.z/100));
					IsVisible(0,-50,0,out p);
					p.z=Math.Abs(p.z)+50;
					this.topFaceBrush=new SolidBrush(AdornmentRenderer.CloserColor(alpha,r*p.z/100,gr*p.z/100,b*p.z/100));
					IsVisible(0,0,-50,out p);
					p.z=Math.Abs(p.z)+50;
					this.frontFaceBrush=new SolidBrush(AdornmentRenderer.CloserColor(alpha,r*p.z/100,gr*p.z/100,b*p.z/100));
					this.frontFacePen=AdornmentRenderer.CreatePen(this.frontFaceBrush);
				} else {
					Color color2,color4;
					AdornmentRenderer.ColorPrepare(color,out color2,out color4);
					this.sideFaceBrush=new SolidBrush(color4);
					this.topFaceBrush=new SolidBrush(color2);
				}
				this.sideFacePen=AdornmentRenderer.CreatePen(this.sideFaceBrush);
				this.topFacePen=AdornmentRenderer.CreatePen(this.topFaceBrush);
			} else if(be==BorderEffect.Raised) {
				Color color1,color2,color3,color4;
				AdornmentRenderer.GetFaceColors(color,out color1,out color2,out color3,out color4);
				this.lightBorderPen=new Pen(color1);
				this.darkBorderPen=new Pen(color3);
			}
		}

		/// <summary>
		/// Picks the face brush from the plane's projected normal: positive z selects the side
		/// brush, negative x the front brush, and anything else the top brush. If shading is off,
		/// or the chosen brush is null (as frontFaceBrush is after ColorPrepare), it uses bkg with
		/// the outline pen.
		/// </summary>
		public void Plane(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D[]s,int sCount,
			Brush bkg,Pen outline) {
			Brush brush=null;
			Pen pen=null;
			if(this.topFaceBrush != null) {
				DravoTec.WinForms.Internal.Point3D output;
				IsPlaneVisible(ref s,out output);
				if(output.z>0) {
					brush=this.sideFaceBrush;
					pen=this.sideFacePen;
				} else if(output.x<0) {
					brush=this.frontFaceBrush;
					pen=this.frontFacePen;
				} else {
					brush=this.topFaceBrush;
					pen=this.topFacePen;
				}
			}
			if(brush==null) {
				brush=bkg;
				pen=this.outlinePen;
			}
			this.DrawFace(g,s,sCount,brush,pen,outline,0);
		}
		/// <summary>
		/// Projects and fills the polygon; either the fill or the border can be skipped by passing
		/// null.
		/// </summary>
		public void Polygon3D(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D[]s,int sCount,
			Brush bkg,
			Pen outline) {
			Point[]pp=this.ProjectPoints(s,sCount);
			if(bkg!=null) g.FillPolygon(bkg,pp);
			if(outline!=null) g.DrawPolygonBorder(outline,pp);
		}
		/// <summary>
		/// The low 16 bits of face carry a BorderEffect. Any fill brush paints first, then pen1
		/// traces the same polygon only when bit 0 of g.Smooth is set.
		/// </summary>
		public void DrawFace(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D[]s,int sCount,
			Brush sBrush,Pen pen1,Pen pen2,
			DravoTec.WinForms.Internal.Face face
			) {
			Point[]pp=new Point[sCount];
			BorderEffect be=(BorderEffect)(int)(face & (DravoTec.WinForms.Internal.Face) 0xffff);
			for(int i=0; i<sCount; ++i) pp[i]=Project(ref s[i]);
			if(sBrush!=null) {
				g.FillPolygon(sBrush,pp);
				if(pen1!=null && (((int)g.Smooth)&1)!=0) g.DrawPolygonBorder(pen1,pp);
			}
			// For a raised effect, only the first edge gets a dark line, shifted by (1,1), and
			// only when its first point is not above its second; pen2 is never drawn in this case.
			if(be==BorderEffect.Raised) {
				if(this.darkBorderPen!=null) {
					Point[] edge=new Point[2];
					edge[0]=pp[0];
					edge[1]=pp[1];
					if(pp[0].Y>=pp[1].Y) {
						edge[0].Offset(1,1);
						edge[1].Offset(1,1);
						g.DrawPolygonBorder(this.darkBorderPen,edge);
					}
				}
				return;
			}
			if(pen2!=null) {
				g.DrawPolygonBorder(pen2,pp);
			}
		}
		/// <summary>
		/// Both endpoints go through Project, so the line follows the same 3D or flat mapping as
		/// the faces.
		/// </summary>
		public void DrawLine(DravoTec.WinForms.Internal.IGraphicsEx g,Pen pen,int x1,int y1,int z1,int x2,int y2,int z2) {
			DravoTec.WinForms.Internal.Point3D p;
			p.x=x1;p.y=y1;p.z=z1;
			Point p1=Project(ref p);
			DravoTec.WinForms.Internal.Point3D p3D;
			p3D.x=x2;p3D.y=y2;p3D.z=z2;
			Point p2=Project(ref p3D);
			g.DrawLine(pen,p1.X,p1.Y,p2.X,p2.Y);
		}
		/// <summary>
		/// Only stores the projected point; the next LineTo3D draws from here.
		/// </summary>
		public void MoveTo3D(DravoTec.WinForms.Internal.IGraphicsEx g,int x,int y,int z) {
			DravoTec.WinForms.Internal.Point3D p;
			p.x=x;p.y=y;p.z=z;
			currentPoint=Project(ref p);
		}
		/// <summary>
		/// Moves the pen position to the new end so that calls can chain into a polyline.
		/// </summary>
		public void LineTo3D(DravoTec.WinForms.Internal.IGraphicsEx g,Pen pen,int x,int y,int z) {
			DravoTec.WinForms.Internal.Point3D p;
			p.x=x;p.y=y;p.z=z;
			Point q=Project(ref p);
			g.DrawLine(pen,currentPoint.X,currentPoint.Y,q.X,q.Y);
			currentPoint=q;
		}
		/// <summary>
		/// Draws a flat rectangle from the x and y of start and end, ignoring z, after putting both
		/// axes in increasing order. Example: start (10,40), end (50,20) gives x 10, y 20, w 40, h
		/// 20; with CubeExactBorder and no Horizontal flag the border rectangle narrows to w 39.
		/// </summary>
		void DrawFlatBox(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			ref DravoTec.WinForms.Internal.Point3D start,ref DravoTec.WinForms.Internal.Point3D end,
			Brush fill,Pen pen,DravoTec.WinForms.Internal.Face face,DravoTec.WinForms.Internal.Flag3D flags,BorderEffect bkgEffect
			) {
			int minY=start.y,maxY=end.y;
			if(maxY<minY) AdornmentRenderer.Swap(ref minY,ref maxY);
			int x1=start.x,x2=end.x;
			if(x2<x1) AdornmentRenderer.Swap(ref x1,ref x2);
			int w=x2-x1;
			int h=maxY-minY;
			if(fill!=null) g.FillRectangle(fill,x1,minY,w,h);
			if(bkgEffect==BorderEffect.Shadow) DrawHatchShadow(g,x1,minY,w,h,(flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)!=0);
			// A transparent pen ends the call after the fill and shadow, so no border or raised
			// edges are drawn.
			if(pen!=null && pen.Color==Color.Transparent) return;
			if(bkgEffect==BorderEffect.Raised) {
				// The dark top line, and the left line when Face.Left is set, sit one pixel inside
				// the box; the light right and bottom lines sit on the far edges.
				if(w!=0 && h!=0 && this.darkBorderPen!=null && start.x!=end.x) {
					if((face & DravoTec.WinForms.Internal.Face.Left)!=0) g.DrawLine(this.darkBorderPen,x1+1,minY+1,x1+1,maxY);
					g.DrawLine(this.darkBorderPen,x1+1,minY+1,x2,minY+1);
				}
				if(w!=0 && h!=0 && this.lightBorderPen!=null) {
					g.DrawLine(this.lightBorderPen,x2,minY+1,x2,maxY);
					g.DrawLine(this.lightBorderPen,x1,maxY,x2,maxY);
				}
				return;
			}
			// CubeExactBorder trims one pixel off width, or off height when Horizontal, so that
			// neighbouring boxes do not draw over each other's border.
			if((flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)==0) {
				if((flags & DravoTec.WinForms.Internal.Flag3D.CubeExactBorder)!=0 && w!=0) w--;
			} else {
				if((flags & DravoTec.WinForms.Internal.Flag3D.CubeExactBorder)!=0 && h!=0) h--;
			}
			if(pen==null) return;
			// A zero height or zero width draws a single line instead of a rectangle.
			if(h==0) {
				g.DrawLine(pen,x1,minY,x1+w,minY);
			} else if(w!=0) {
				g.DrawRectangle(pen,x1,minY,w,h);
			} else {
				g.DrawLine(pen,x1,minY,x1,minY+h);
			}
		}
		/// <summary>
		/// Paints a 3-pixel strip of semi-transparent hatch below a horizontal box, or to the right
		/// of a vertical one, with both strips inset 3 pixels at one end; the brush is created and
		/// disposed per call.
		/// </summary>
		static void DrawHatchShadow(DravoTec.WinForms.Internal.IGraphicsEx g,int x,int y,int w,int h,bool horizontal) {
			HatchBrush brush=new HatchBrush(HatchStyle.Percent50,Color.FromArgb(64,0,0,0),Color.FromArgb(128,0,0,0));
			if(horizontal) g.FillRectangle(brush,x,y+h,w-3,3);
			else g.FillRectangle(brush,x+w,y+3,3,h-3);
			brush.Dispose();
		}
		public void Cuboid(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,
			Brush frontBrush,
			DravoTec.WinForms.Internal.Face face,
			DravoTec.WinForms.Internal.Flag3D flags) {
			// A cuboid is a trapezoid with both slant factors at zero.
			Trapezoid(g,start,end,inner,outline,frontBrush,face,flags,0,0);
		}
		/// <summary>
		/// Draws a box whose left edge (x=start.x) runs from start.y to end.y+hTrapFactor and whose
		/// right edge (x=end.x) runs from start.y+wTrapFactor to end.y. It draws the front or back
		/// face, the top and bottom, the right and left sides and then the edge lines, each only
		/// when its face bit is set and it faces the viewer.
		/// </summary>
		public void Trapezoid(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,
			Brush frontBrush,
			DravoTec.WinForms.Internal.Face face,
			DravoTec.WinForms.Internal.Flag3D flags,
			int hTrapFactor,int wTrapFactor) {
			DravoTec.WinForms.Internal.Point3D[] cubeVertex=new DravoTec.WinForms.Internal.Point3D[4];
			DravoTec.WinForms.Internal.Point3D result;
			BorderEffect be=(BorderEffect)(int)(face & (DravoTec.WinForms.Internal.Face) 0xffff);
			bool raisedBorders=false;

			if((flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)!=0) {
				face=(DravoTec.WinForms.Internal.Face)(((int)face & ~(int)SwappedFaceMask) |
					((int)face>>2 & LowSwapFaces) |
					((int)face<<2 & HighSwapFaces));
			}
			if(start.x>end.x) AdornmentRenderer.Swap(ref start.x,ref end.x);
			if(start.z>end.z) AdornmentRenderer.Swap(ref start.z,ref end.z);
			// Puts start.y on the low side while keeping both edges' spans. Example: start.y=100,
			// end.y=20, h=5, w=0 gives start.y=25, end.y=100, h=0, w=-5; the left edge still spans
			// 25..100 and the right edge 20..100.
			if(start.y>end.y+hTrapFactor || start.y+wTrapFactor>end.y) {
				int temp=start.y;
				start.y=end.y+hTrapFactor;
				end.y=temp+wTrapFactor;
				temp=hTrapFactor;
				hTrapFactor=-wTrapFactor;
				wTrapFactor=-temp;
			}
			// With 3D off and nothing to slant or to draw as separate edges, a plain rectangle is
			// enough.
			if(!attributes.Enabled && (hTrapFactor|wTrapFactor)==0 && (face & DravoTec.WinForms.Internal.Face.NoSideBorders)==0) {
				this.DrawFlatBox(g,ref start,ref end,inner,outline,face,flags,be);
				return;
			}

			int leftEndY=end.y+hTrapFactor;
			int rightStartY=start.y+wTrapFactor;
			Pen leftEdgePen=outline,rightEdgePen=outline;
			// In flat mode, a raised effect draws the left and top edge lines dark and the right
			// and bottom lines light.
			if(!attributes.Enabled) {
				face&=~FlatClearedFaces;
				if(be==BorderEffect.Raised) {
					leftEdgePen=this.darkBorderPen;
					rightEdgePen=this.lightBorderPen;
				}
			}
			bool topDrawn=false,bottomDrawn=false;
			Brush sideBrush=this.sideFaceBrush;
			Pen sidePen=this.sideFacePen;
			Brush capBrush=this.topFaceBrush;
			Pen capPen=this.topFacePen;
			Pen frontPen=null;
			// A front brush replaces the side faces for horizontal boxes and the caps for vertical
			// ones. Its pen is created here and disposed at the end of the method.
			if(frontBrush!=null) {
				frontPen=AdornmentRenderer.CreatePen(frontBrush);
				if((flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)!=0) {
					sideBrush=frontBrush;
					sidePen=frontPen;
				} else {
					capBrush=frontBrush;
					capPen=frontPen;
				}
			}
			// With NoSideBorders the faces are outlined in transparent, and the edges are drawn
			// afterwards as separate lines.
			Pen edgePen=((face & DravoTec.WinForms.Internal.Face.NoSideBorders)!=0)?Pens.Transparent:rightEdgePen;
			// nearZ and farZ are swapped when the back face turns out to be the visible one, so
			// that the later edge lines go on the plane the viewer sees.
			int nearZ=start.z,farZ=end.z;
			Brush faceBrush;
			Pen facePen;

			if(start.x!=end.x) {
				if(this.frontFaceBrush!=null) {
					faceBrush=this.frontFaceBrush;
					facePen=this.frontFacePen;
				} else {
					faceBrush=inner;
					facePen=this.outlinePen;
				}
				// Vertex order: top-left, top-right, bottom-right, bottom-left of the slanted
				// outline.
				cubeVertex[0].x=cubeVertex[3].x=start.x;
				cubeVertex[1].x=cubeVertex[2].x=end.x;
				cubeVertex[0].y=start.y;
				cubeVertex[1].y=rightStartY;
				cubeVertex[2].y=end.y;
				cubeVertex[3].y=leftEndY;
				// The front uses result.z<=0 and the back result.z>0 because the same vertex
				// order, seen on the opposite plane, winds the other way on screen.
				if((face & DravoTec.WinForms.Internal.Face.Front)!=0) {
					for(int i=0; i<4; ++i) cubeVertex[i].z=start.z;
					IsPlaneVisible(ref cubeVertex,out result);
					if(result.z<=0) this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
				}
				if((face & DravoTec.WinForms.Internal.Face.Back)!=0) {
					for(int i=0; i<4; ++i) cubeVertex[i].z=end.z;
					IsPlaneVisible(ref cubeVertex,out result);
					if(result.z>0) {
						this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
						nearZ=end.z;
						farZ=start.z;
					}
				}
			}

			// Top and bottom need depth and are skipped for a zero-width box whose edges show no
			// slant, because then they would collapse to lines.
			if(attributes.Enabled && start.z!=end.z && !(start.x==end.x && start.y==rightStartY && end.y==leftEndY)) {
				if(capBrush!=null) {
					faceBrush=capBrush;
					facePen=capPen;
				} else {
					faceBrush=inner;
					facePen=this.outlinePen;
				}
				cubeVertex[0].x=cubeVertex[1].x=start.x;
				cubeVertex[2].x=cubeVertex[3].x=end.x;
				// topDrawn and bottomDrawn decide later whether the far-plane edge lines are worth
				// drawing.
				if((face & DravoTec.WinForms.Internal.Face.Top)!=0) {
					cubeVertex[0].z=cubeVertex[3].z=start.z;
					cubeVertex[1].z=cubeVertex[2].z=end.z;
					cubeVertex[0].y=cubeVertex[1].y=start.y;
					cubeVertex[2].y=cubeVertex[3].y=rightStartY;
					if(IsPlaneVisible(ref cubeVertex,out result)) {
						topDrawn=true;
						this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
					}
				}
				if((face & DravoTec.WinForms.Internal.Face.Bottom)!=0) {
					cubeVertex[0].z=cubeVertex[3].z=end.z;
					cubeVertex[1].z=cubeVertex[2].z=start.z;
					cubeVertex[0].y=cubeVertex[1].y=leftEndY;
					cubeVertex[2].y=cubeVertex[3].y=end.y;
					if(IsPlaneVisible(ref cubeVertex,out result)) {
						bottomDrawn=true;
						this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
					}
				}
			}

			// The side faces are outlined with rightEdgePen even when NoSideBorders gave the front
			// faces a transparent pen.
			edgePen=rightEdgePen;
			if(attributes.Enabled && start.z!=end.z) {
				if(sideBrush!=null) {
					faceBrush=sideBrush;
					facePen=sidePen;
				} else {
					faceBrush=inner;
					facePen=this.outlinePen;
				}
				cubeVertex[0].z=cubeVertex[3].z=start.z;
				cubeVertex[1].z=cubeVertex[2].z=end.z;
				// The right side uses the plain visibility result, while the left side tests
				// result.z>0 because its vertices wind the other way.
				if((face & DravoTec.WinForms.Internal.Face.Right)!=0) {
					for(int i=0; i<4; ++i) cubeVertex[i].x=end.x;
					cubeVertex[0].y=cubeVertex[1].y=rightStartY;
					cubeVertex[2].y=cubeVertex[3].y=end.y;
					if(IsPlaneVisible(ref cubeVertex,out result)) {
						this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
						face&=~RightSideBorder;
					}
				}
				if((face & DravoTec.WinForms.Internal.Face.Left)!=0) {
					for(int i=0; i<4; ++i) cubeVertex[i].x=start.x;
					cubeVertex[0].y=cubeVertex[1].y=start.y;
					cubeVertex[2].y=cubeVertex[3].y=leftEndY;
					IsPlaneVisible(ref cubeVertex,out result);
					if(result.z>0) {
						this.DrawFace(g,cubeVertex,4,faceBrush,facePen,edgePen,face);
						face&=~LeftSideBorder;
					}
				}
			}

			// Flat raised boxes are forced through the edge-line code so that the dark and light
			// pens chosen above are drawn.
			if(!attributes.Enabled && be==BorderEffect.Raised) {
				face|=DravoTec.WinForms.Internal.Face.NoSideBorders;
				raisedBorders=true;
			}
			if((face & DravoTec.WinForms.Internal.Face.NoSideBorders)!=0) {
				// Horizontal edges go on the near plane always, and on the far plane only where
				// the top or bottom face was drawn.
				if(rightEdgePen!=null) {
					if(topDrawn) {
						MoveTo3D(g,end.x,rightStartY,farZ);
						LineTo3D(g,rightEdgePen,start.x,start.y,farZ);
					}
					MoveTo3D(g,end.x,rightStartY,nearZ);
					LineTo3D(g,rightEdgePen,start.x,start.y,nearZ);
					if(bottomDrawn) {
						MoveTo3D(g,end.x,end.y,farZ);
						LineTo3D(g,rightEdgePen,start.x,leftEndY,farZ);
					}
					MoveTo3D(g,end.x,end.y,nearZ);
					LineTo3D(g,rightEdgePen,start.x,leftEndY,nearZ);
				}
				if((face & DravoTec.WinForms.Internal.Face.LeftBorder)!=0 && leftEdgePen!=null) {
					int stepX,topOffset,bottomOffset;
					// Flat raised borders move the left line one pixel inward and pull its ends in
					// by offsets taken from the whole-number slope of each slanted edge. With flat
					// edges both offsets are -1, so for start.y=20 and end.y=100 the line runs
					// from y 99 to 21 at start.x+1.
					if(raisedBorders && end.x!=start.x) {
						stepX=1;
						int slope=(start.y-rightStartY)/(end.x-start.x);
						if(slope>=0) topOffset=slope-1;
						else topOffset=-3+slope;
						slope=(end.y-leftEndY)/(end.x-start.x);
						if(slope<0) bottomOffset=slope/2;
						else if(slope>0) bottomOffset=slope-1;
						else bottomOffset=-1;
					} else {
						stepX=bottomOffset=topOffset=0;
					}
					if(bottomDrawn) {
						MoveTo3D(g,start.x,leftEndY,farZ);
						LineTo3D(g,leftEdgePen,start.x,leftEndY,nearZ);
					} else {
						MoveTo3D(g,start.x+stepX,leftEndY+bottomOffset,nearZ);
					}
					LineTo3D(g,leftEdgePen,start.x+stepX,start.y-topOffset,nearZ);
					if(topDrawn) LineTo3D(g,leftEdgePen,start.x,start.y-topOffset,farZ);
				}
				// Mirrors the left border on the right edge, with no inward step.
				if((face & DravoTec.WinForms.Internal.Face.RightBorder)!=0 && rightEdgePen!=null) {
					if(bottomDrawn) {
						MoveTo3D(g,end.x,end.y,farZ);
						LineTo3D(g,rightEdgePen,end.x,end.y,nearZ);
					} else {
						MoveTo3D(g,end.x,end.y,nearZ);
					}
					LineTo3D(g,rightEdgePen,end.x,rightStartY,nearZ);
					if(topDrawn) LineTo3D(g,rightEdgePen,end.x,rightStartY,farZ);
				}
			}
			// Only the pen built from frontBrush belongs to this method; the face pens stay alive
			// until ReleaseResources.
			if(frontBrush!=null) frontPen.Dispose();
		}
		public void EraseBkgnd(DravoTec.WinForms.Internal.IGraphicsEx g,Color color) {
		}
		/// <summary>
		/// Turns a point a quarter turn about (cx,cy) in screen coordinates: with the center at the
		/// origin, (10,0) becomes (0,10) and (0,10) becomes (-10,0). z is unchanged, and the Point
		/// overload below uses the same formula.
		/// </summary>
		static void RotateQuarter(ref DravoTec.WinForms.Internal.Point3D p,int cx,int cy) {
			int x=p.x;
			int y=p.y;
			p.x=cx+(cy-y);
			p.y=cy-(cx-x);
		}
		static void RotateQuarter(ref Point p,int cx,int cy) {
			int x=p.X;
			int y=p.Y;
			p.X=cx+(cy-y);
			p.Y=cy-(cx-x);
		}
		/// <summary>
		/// Shrinks x and y toward the origin by an amount that grows with depth: 1 at minZ and
		/// 1-Perspective/200 at maxZ. Example: Perspective 50 scales points at maxZ by 0.75 and
		/// points halfway by 0.875. A zero perspective or an empty depth range returns early, which
		/// also avoids dividing by zero.
		/// </summary>
		internal void ApplyPerspective(ref DravoTec.WinForms.Internal.Point3D p) {
			if(attributes.Perspective==0) return;
			if(this.maxZ-this.minZ==0) return;
			double factor=attributes.Perspective/200d;
			double scale=1d-(p.z-this.minZ)*factor/(this.maxZ-this.minZ);
			p.x=(int)(p.x*scale);
			p.y=(int)(p.y*scale);
		}
		internal void ApplyScale(ref DravoTec.WinForms.Internal.Point3D p) {
			p.x=(int)(p.x*scaleX);
			p.y=(int)(p.y*scaleY);
		}
		/// <summary>
		/// Each field is nulled after disposal, so repeated calls are harmless and the shape
		/// methods then see shading as off.
		/// </summary>
		internal void ReleaseResources() {
			if(outlinePen!=null) { outlinePen.Dispose(); outlinePen=null; }
			if(sideFacePen!=null) { sideFacePen.Dispose(); sideFacePen=null; }
			if(topFacePen!=null) { topFacePen.Dispose(); topFacePen=null; }
			if(frontFacePen!=null) { frontFacePen.Dispose(); frontFacePen=null; }
			if(lightBorderPen!=null) { lightBorderPen.Dispose(); lightBorderPen=null; }
			if(darkBorderPen!=null) { darkBorderPen.Dispose(); darkBorderPen=null; }
			if(topFaceBrush!=null) { topFaceBrush.Dispose(); topFaceBrush=null; }
			if(frontFaceBrush!=null) { frontFaceBrush.Dispose(); frontFaceBrush=null; }
			if(sideFaceBrush!=null) { sideFaceBrush.Dispose(); sideFaceBrush=null; }
		}
		// Clips a polygon to the band between minY and maxY; returns the number of points written to dest
		internal static int ClipPolygon(DravoTec.WinForms.Internal.Point3D[]src,DravoTec.WinForms.Internal.Point3D[]dest,int minY,int maxY,int count) {
			// Returns 0 when every point lies above maxY or every point lies below minY. dest
			// needs room for up to two points per source point, because one outside point can
			// yield two crossings.
			bool allBelow=true,allAbove=true;
			for(int i=0; i<count; ++i) {
				if(src[i].y>=minY) allBelow=false;
				if(src[i].y<=maxY) allAbove=false;
			}
			if(allBelow || allAbove) return 0;
			int n=0;
			for(int i=0; i<count; ++i) {
				if(src[i].y<=maxY && src[i].y>=minY) {
					dest[n].x=src[i].x;
					dest[n].y=src[i].y;
					dest[n].z=src[i].z;
					n++;
					continue;
				}
				// An outside point is replaced by the crossings of its two neighbouring edges with
				// the nearer band limit. Example: triangle (0,0),(10,20),(20,0) in band 5..15
				// yields (3,5),(7,15),(13,15),(17,5), with integer division truncating each x.
				int clipY=(src[i].y>maxY)?maxY:minY;
				int prev=i-1;
				if(prev<0) prev=count-1;
				int next=(i+1)%count;
				// Edges with no change in y are skipped, both because they cannot cross the limit
				// and because IntersectEdge divides by that change.
				if(src[i].y-src[prev].y!=0 && IntersectEdge(ref src[prev],ref src[i],clipY,ref dest[n])) n++;
				if(src[i].y-src[next].y!=0 && IntersectEdge(ref src[next],ref src[i],clipY,ref dest[n])) n++;
			}
			return n;
		}
		/// <summary>
		/// Interpolates x and z linearly at clipY and reports whether the crossing lies within the
		/// edge's own extent in both. The caller guarantees that through.y differs from from.y.
		/// </summary>
		static bool IntersectEdge(ref DravoTec.WinForms.Internal.Point3D from,ref DravoTec.WinForms.Internal.Point3D through,int clipY,ref DravoTec.WinForms.Internal.Point3D result) {
			result.x=(clipY-from.y)*(through.x-from.x)/(through.y-from.y)+from.x;
			result.y=clipY;
			result.z=(clipY-from.y)*(through.z-from.z)/(through.y-from.y)+from.z;
			return IsBetween(result.x,from.x,through.x) && IsBetween(result.z,from.z,through.z);
		}
		/// <summary>
		/// Inclusive test that works whichever of a and b is larger.
		/// </summary>
		static bool IsBetween(int value,int a,int b) {
			return value>=Math.Min(a,b) && value<=Math.Max(a,b);
		}
		public void Cylinder(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,
			Brush frontBrush,
			DravoTec.WinForms.Internal.Face face,
			DravoTec.WinForms.Internal.Flag3D flags) {
			// The cylinder and cone share one routine; here the cone flag is false and there are
			// no slant factors.
			this.DrawRoundColumn(g,start,end,inner,outline,frontBrush,false,face,flags,0,0);
		}
		public void Cone(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,
			Brush frontBrush,
			DravoTec.WinForms.Internal.Face face,
			DravoTec.WinForms.Internal.Flag3D flags,
			int hTrapFactor,int wTrapFactor) {
			this.DrawRoundColumn(g,start,end,inner,outline,frontBrush,true,face,flags,hTrapFactor,wTrapFactor);
		}
		/// <summary>
		/// Draws a column as one closed outline: an elliptical arc at one end, mapped onto that
		/// end's projected triangle, joined to a reversed arc at the other end. It fills the
		/// outline with a gradient, then adds the end cap that faces the viewer. With 3D off it
		/// draws the flat shape instead.
		/// </summary>
		void DrawRoundColumn(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,
			Brush frontBrush,bool cone,
			DravoTec.WinForms.Internal.Face face,
			DravoTec.WinForms.Internal.Flag3D flags,
			int hTrapFactor,int wTrapFactor) {
			bool horizontal=(flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)!=0;
			DravoTec.WinForms.Internal.Point3D[] corners=BuildColumnCorners(ref start,ref end,hTrapFactor,wTrapFactor,horizontal,cone);
			if(!attributes.Enabled) {
				this.DrawFlatColumn(g,ref start,ref end,inner,outline,horizontal,cone,corners);
				return;
			}
			// A cone is pointed when it has no slant factor, or when the factor difference equals
			// its length; a pointed cone has no back arc and no near cap.
			bool pointed=false;
			if(cone) {
				if(hTrapFactor==0) pointed=true;
				else if(horizontal) pointed=hTrapFactor-wTrapFactor==end.x-start.x;
				else pointed=hTrapFactor-wTrapFactor==end.y-start.y;
			}
			bool shaded=this.topFaceBrush!=null && (face & DravoTec.WinForms.Internal.Face.NoShadows)==0;
			GraphicsPath path=new GraphicsPath();
			Rectangle frontRect,backRect;
			Point[] frontPts=this.ProjectFrontTriangle(corners,horizontal,out frontRect);
			Point[] backPts=this.ProjectBackTriangle(corners,horizontal,out backRect);
			float angle;
			// The start angle of the arc follows the attributes when rotated and uses fixed values
			// otherwise, before being adjusted to the ellipse's proportions.
			if(attributes.Rotated) angle=horizontal?(float)attributes.CombinedAngle:-attributes.AngleY;
			else angle=horizontal?112.5f:-22.5f;
			angle=(float)GeometryUtils.ComputeEllipseArcAngle((double)angle,(double)(frontRect.Width/2),(double)(frontRect.Height/2),horizontal);
			float pathAngle=180f;
			if(cone) this.AdjustConeArc(start,end,hTrapFactor,wTrapFactor,frontPts,horizontal,ref angle,ref pathAngle);
			Point gradientStart,gradientEnd,backStart,backEnd;
			Matrix frontTransform=AddEllipseArc(path,frontRect,frontPts,angle,pathAngle,out gradientStart,out gradientEnd);
			Matrix backTransform=null;
			// The back arc sweeps the same amount in the opposite direction from where the front
			// arc ends, so the two arcs and their joining lines close into the silhouette.
			if(!pointed) backTransform=AddEllipseArc(path,backRect,backPts,angle+pathAngle,-pathAngle,out backStart,out backEnd);
			else path.AddLine(backPts[0],backPts[0]);
			path.CloseFigure();
			// A vertical column gets a horizontal gradient and an unrotated horizontal one a
			// vertical gradient, by copying one coordinate from the gradient start to the end.
			if(!horizontal) {
				gradientEnd.Y=gradientStart.Y;
			} else if(!attributes.Rotated) {
				gradientEnd.X=gradientStart.X;
			} else {
				// Tilt the gradient along the projected column axis
				DravoTec.WinForms.Internal.Point3D axisStart=new DravoTec.WinForms.Internal.Point3D(start.x,start.y,start.z);
				DravoTec.WinForms.Internal.Point3D axisEnd=new DravoTec.WinForms.Internal.Point3D(end.x,start.y,start.z);
				Point p1=Project(ref axisStart);
				Point p2=Project(ref axisEnd);
				// The gradient keeps its length but is turned to run at right angles to the screen
				// angle of the column's projected x axis.
				float slope=(float)Math.Atan2((double)(-(p2.Y-p1.Y)),(double)(p2.X-p1.X));
				double length=Math.Sqrt((double)((gradientEnd.Y-gradientStart.Y)*(gradientEnd.Y-gradientStart.Y)+(gradientEnd.X-gradientStart.X)*(gradientEnd.X-gradientStart.X)));
				gradientStart.X=(int)(gradientEnd.X+length*Math.Sin((double)(-slope)));
				gradientStart.Y=(int)(gradientEnd.Y-length*Math.Cos((double)(-slope)));
			}
			// The body is filled only when at least one of the four side bits is set; the caps
			// below are decided separately.
			if((face & (DravoTec.WinForms.Internal.Face.Front|DravoTec.WinForms.Internal.Face.Back|DravoTec.WinForms.Internal.Face.Right|DravoTec.WinForms.Internal.Face.Left))!=0) {
				Brush brush=this.CreateGradientBrush(gradientStart,gradientEnd,inner);
				g.FillPath(brush,path);
				if(outline!=null) g.DrawPath(outline,path);
				// CreateGradientBrush may hand back inner itself, and that brush belongs to the
				// caller, so only a new brush is disposed.
				if((object)brush!=(object)inner) brush.Dispose();
			}
			path.Dispose();
			bool reversed=horizontal?start.x>end.x:start.y>end.y;
			DravoTec.WinForms.Internal.Point3D normal;
			bool capVisible;
			// The direction of the column axis, flipped for reversed columns, decides which end
			// faces the viewer. A zero normal.z means the cap is seen edge-on and neither cap is
			// drawn.
			if(horizontal) capVisible=IsVisible(reversed?-100:100,0,0,out normal);
			else capVisible=IsVisible(0,reversed?-100:100,0,out normal);
			DravoTec.WinForms.Internal.Face nearCap=reversed?SecondCapFace:FirstCapFace;
			DravoTec.WinForms.Internal.Face farCap=reversed?FirstCapFace:SecondCapFace;
			if(normal.z!=0) {
				Brush capBrush;
				if(shaded) capBrush=(frontBrush!=null)?frontBrush:this.topFaceBrush;
				else capBrush=inner;
				if(capVisible) {
					// The near cap is drawn on the back ellipse and the far cap on the front
					// ellipse, each through the matrix that was used for its arc.
					if((face & nearCap)!=0 && !pointed) DrawCap(g,backTransform,capBrush,outline,backRect);
				} else if((face & farCap)!=0) {
					DrawCap(g,frontTransform,capBrush,outline,frontRect);
				}
			}
			if(frontTransform!=null) frontTransform.Dispose();
			if(backTransform!=null) backTransform.Dispose();
		}
		/// <summary>
		/// Returns four corners of the column's outline box. For a cylinder there are no insets;
		/// vertical start(0,0,0) and end(40,100,20) give (0,0,0),(40,0,20),(40,100,0),(0,100,20). A
		/// cone with no slant factor moves both start-side corners to the center, which forms the
		/// apex.
		/// </summary>
		static DravoTec.WinForms.Internal.Point3D[] BuildColumnCorners(
			ref DravoTec.WinForms.Internal.Point3D start,ref DravoTec.WinForms.Internal.Point3D end,
			int hTrapFactor,int wTrapFactor,bool horizontal,bool cone) {
			int startInsetX=0,endInsetX=0,startInsetZ=0,endInsetZ=0;
			if(cone) {
				int halfWidth=horizontal?(end.y-start.y)/2:(end.x-start.x)/2;
				int halfDepth=(end.z-start.z)/2;
				if(hTrapFactor!=0) {
					int length=horizontal?end.x-start.x:end.y-start.y;
					startInsetZ=AdornmentRenderer.Proportion(wTrapFactor+length,halfDepth,hTrapFactor);
					endInsetZ=AdornmentRenderer.Proportion(wTrapFactor,halfDepth,hTrapFactor);
					startInsetX=AdornmentRenderer.Proportion(wTrapFactor+length,halfWidth,hTrapFactor);
					endInsetX=AdornmentRenderer.Proportion(wTrapFactor,halfWidth,hTrapFactor);
				} else {
					startInsetZ=halfDepth;
					startInsetX=halfWidth;
				}
			}
			DravoTec.WinForms.Internal.Point3D[] corners=new DravoTec.WinForms.Internal.Point3D[4];
			if(horizontal) {
				corners[0]=new DravoTec.WinForms.Internal.Point3D(start.x,start.y+endInsetX,start.z+endInsetZ);
				corners[1]=new DravoTec.WinForms.Internal.Point3D(end.x,start.y+startInsetX,end.z-startInsetZ);
				corners[2]=new DravoTec.WinForms.Internal.Point3D(end.x,end.y-startInsetX,start.z+startInsetZ);
				corners[3]=new DravoTec.WinForms.Internal.Point3D(start.x,end.y-endInsetX,end.z-endInsetZ);
			} else {
				corners[0]=new DravoTec.WinForms.Internal.Point3D(start.x+startInsetX,start.y,start.z+startInsetZ);
				corners[1]=new DravoTec.WinForms.Internal.Point3D(end.x-startInsetX,start.y,end.z-startInsetZ);
				corners[2]=new DravoTec.WinForms.Internal.Point3D(end.x-endInsetX,end.y,start.z+endInsetZ);
				corners[3]=new DravoTec.WinForms.Internal.Point3D(start.x+endInsetX,end.y,end.z-endInsetZ);
			}
			return corners;
		}
		/// <summary>
		/// With 3D off, Project ignores z, so a cone becomes the projected four-corner outline and
		/// a cylinder a plain rectangle, both filled with a gradient across the column's width.
		/// </summary>
		void DrawFlatColumn(DravoTec.WinForms.Internal.IGraphicsEx g,
			ref DravoTec.WinForms.Internal.Point3D start,ref DravoTec.WinForms.Internal.Point3D end,
			Brush inner,Pen outline,bool horizontal,bool cone,
			DravoTec.WinForms.Internal.Point3D[] corners) {
			Point gradientStart=new Point(start.x,start.y);
			Point gradientEnd=horizontal?new Point(start.x,end.y):new Point(end.x,start.y);
			Brush brush=this.CreateGradientBrush(gradientStart,gradientEnd,inner);
			if(cone) {
				Polygon3D(g,corners,corners.Length,brush,outline);
			} else {
				Rectangle rect=new Rectangle(Math.Min(start.x,end.x),Math.Min(start.y,end.y),Math.Abs(end.x-start.x),Math.Abs(end.y-start.y));
				g.FillRectangle(brush,rect);
				if(outline!=null) g.DrawRectangle(outline,rect);
			}
			if((object)brush!=(object)inner) brush.Dispose();
		}
		/// <summary>
		/// Returns a rectangle in the column's own end-plane coordinates (x and z for vertical
		/// columns, z and y for horizontal ones) together with three projected points.
		/// AddEllipseArc builds a Matrix from the two, which maps the rectangle's top-left,
		/// top-right and bottom-left corners onto those points.
		/// </summary>
		public Point[] ProjectFrontTriangle(DravoTec.WinForms.Internal.Point3D[]s,bool horizontal,out Rectangle rc){
			DravoTec.WinForms.Internal.Point3D[]s1;
			if(horizontal) {
				s1=new DravoTec.WinForms.Internal.Point3D[3] {
															   new DravoTec.WinForms.Internal.Point3D(s[0].x,s[0].y,s[0].z),
															   new DravoTec.WinForms.Internal.Point3D(s[0].x,s[0].y,s[3].z),
															   new DravoTec.WinForms.Internal.Point3D(s[0].x,s[3].y,s[0].z)
														   };
				rc=new Rectangle(s[0].z,s[0].y,s[3].z-s[0].z,s[3].y-s[0].y);
			}
			else {
				s1=new DravoTec.WinForms.Internal.Point3D[3] {
															   new DravoTec.WinForms.Internal.Point3D(s[3].x,s[2].y,s[3].z),
															   new DravoTec.WinForms.Internal.Point3D(s[2].x,s[2].y,s[3].z),
															   new DravoTec.WinForms.Internal.Point3D(s[3].x,s[2].y,s[2].z)
														   };
				rc=new Rectangle(s[3].x,s[2].z,s[2].x-s[3].x,s[3].z-s[2].z);
			}

			return this.ProjectPoints(s1,3);
		}
		/// <summary>
		/// Same as ProjectFrontTriangle for the opposite end of the column.
		/// </summary>
		public Point[] ProjectBackTriangle(DravoTec.WinForms.Internal.Point3D[]s,bool horizontal,out Rectangle rc){
			DravoTec.WinForms.Internal.Point3D[]s1;
			if(horizontal) {
				s1=new DravoTec.WinForms.Internal.Point3D[3] {
															   new DravoTec.WinForms.Internal.Point3D(s[1].x,s[1].y,s[2].z),
															   new DravoTec.WinForms.Internal.Point3D(s[1].x,s[1].y,s[1].z),
															   new DravoTec.WinForms.Internal.Point3D(s[1].x,s[2].y,s[2].z)
														   };
				rc=new Rectangle(s[2].z,s[1].y,s[1].z-s[2].z,s[2].y-s[1].y);
			}
			else {
				s1=new DravoTec.WinForms.Internal.Point3D[3] {
															   new DravoTec.WinForms.Internal.Point3D(s[0].x,s[0].y,s[1].z),
															   new DravoTec.WinForms.Internal.Point3D(s[1].x,s[0].y,s[1].z),
															   new DravoTec.WinForms.Internal.Point3D(s[0].x,s[0].y,s[0].z)
														   };
				rc=new Rectangle(s[0].x,s[0].z,s[1].x-s[0].x+1,Math.Abs(s[1].z-s[0].z)+1);
			}

			return this.ProjectPoints(s1,3);
		}
		/// <summary>
		/// For rotated cones, moves the start angle back by an offset and widens the sweep by twice
		/// that offset, so the outline reaches the tangent lines to the projected apex. Example: a
		/// sweep of 180 with an offset of 10 becomes a start 10 earlier and a sweep of 200. It
		/// returns unchanged when unrotated or when the projected ellipse is degenerate.
		/// </summary>
		void AdjustConeArc(DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			int dw,int dh,Point[]lastPos,bool horizontal,ref float angle,ref float pathAngle) {
			if(!attributes.Rotated) return;
			if(lastPos[2].Y==lastPos[0].Y) return;
			double w=Math.Abs(lastPos[1].X-lastPos[2].X) / 2;
			double h=Math.Abs(lastPos[0].Y-lastPos[2].Y) / 2;
			if(w==0) return;
			if(h==0) return;
			double nCenterX=(lastPos[0].X+lastPos[1].X) / 2;
			double nCenterY=(lastPos[0].Y+lastPos[2].Y) / 2;
			double dx,dy;
			bool deltaInvalid;
			if(horizontal) {
				DravoTec.WinForms.Internal.Point3D p3d=new DravoTec.WinForms.Internal.Point3D((dw!=0) ? (start.x+dw-dh):end.x,(start.y+end.y)/2,(start.z+end.z) / 2);
				Point p=Project(ref p3d);
				dx=p.X-nCenterX;
				dy=nCenterY-p.Y;
				// When the apex projects inside the ellipse's reach, no tangent exists, so the
				// whole ellipse is drawn as a 360-degree arc.
				deltaInvalid=w*w/(dy*dy)>=1;
			} else {
				DravoTec.WinForms.Internal.Point3D b3d=new DravoTec.WinForms.Internal.Point3D((start.x+end.x)/2,(dw != 0) ? end.y-dw+dh : start.y,(start.z+end.z)/2);
				Point b=Project(ref b3d);
				dy=b.X-nCenterY;
				dx=nCenterY-b.Y;
				deltaInvalid=h*h/(dx*dx) >=1;
			}
			if(deltaInvalid) {
				angle = 0f;
				pathAngle = 360f;
				return;
			}
			double offset,offlinedelta;
			if(horizontal) {
				offlinedelta=h * Math.Sqrt((dy*dy-w*w) / (dy*dy));
				offset=w * w / dy;
				offset*=w / h;
			} else {
				offlinedelta=w * Math.Sqrt((dx*dx-h*h) / (dx*dx));
				offset=h * h / dx;
				offlinedelta*=h / w;
			}
			offset=GeometryUtils.RadiansToDegrees(Math.Atan2(offset,offlinedelta));
			offset=GeometryUtils.ComputeEllipseArcAngle(offset,w,h,horizontal);
			// Past 90 degrees of AngleX the offset is negated.
			if(attributes.AngleX > 90){
				offset = -offset;
			}
			angle -= (float)offset;
			pathAngle += (float)(offset*2);
		}
		/// <summary>
		/// When the rectangle is larger than 2 pixels in both directions, the arc is drawn on it,
		/// mapped onto the projected triangle and joined to the path. Otherwise a straight line
		/// between the first two points stands in for the arc, with its direction taken from the
		/// sign of angle, and the returned matrix is null. The two out points are the corners of
		/// the bounds of the whole path so far.
		/// </summary>
		static Matrix AddEllipseArc(GraphicsPath gp,Rectangle rect,Point[]pols,float angle,float pathAngle,out Point closePoint,out Point offsetPoint) {
			Matrix transform=null;
			if(rect.Width > 2 && rect.Height > 2) {
				GraphicsPath semiCircle=new GraphicsPath();
				semiCircle.AddArc(rect,angle,pathAngle);
				transform=new Matrix(rect,pols);
				semiCircle.Transform(transform);
				gp.AddPath(semiCircle,true);
				semiCircle.Dispose();
			} else if(angle>0) {
				gp.AddLine(pols[0].X,pols[0].Y,pols[1].X,pols[1].Y);
			} else {
				gp.AddLine(pols[1].X,pols[1].Y,pols[0].X,pols[0].Y);
			}
			RectangleF gRect=gp.GetBounds();
			
			closePoint=new Point((int)gRect.X,(int)gRect.Y);
			offsetPoint=new Point((int)gRect.Right,(int)gRect.Bottom);
			return transform;
		}
		/// <summary>
		/// Returns innerBk itself when there is no shadow or when the endpoints are at most 2
		/// pixels apart, so callers must compare by reference before disposing. Otherwise the
		/// gradient runs from the derived face color at both ends to activeColor in the middle.
		/// </summary>
		Brush CreateGradientBrush(Point start,Point end,Brush innerBk) {
			bool aboveS=(attributes.Shadow != Shadow.None);
			if(!aboveS) return innerBk;
			if(GeometryUtils.Distance(start,end)<=2)
				return innerBk;
			Color lightcolor,color,shadow,darkcolor;
			AdornmentRenderer.GetFaceColors(this.activeColor,out lightcolor,out color,out shadow,out darkcolor);
			if(this.gradientBlend==null) {
				this.gradientBlend=new Blend(3);
				this.gradientBlend.Factors[0]=0; this.gradientBlend.Factors[1]=1; this.gradientBlend.Factors[2]=0;
				this.gradientBlend.Positions[0]=0; this.gradientBlend.Positions[1]=0.5f; this.gradientBlend.Positions[2]=1;
			}

			LinearGradientBrush lgBr=new LinearGradientBrush(start,end,color,this.activeColor);
			lgBr.Blend=this.gradientBlend;
			return lgBr;
		}
		/// <summary>
		/// Draws the cap ellipse in the arc's own rectangle coordinates with the arc's matrix in
		/// place, which lands it exactly on the projected end. Without a matrix, or if setting the
		/// transform throws, nothing is drawn.
		/// </summary>
		static void DrawCap(DravoTec.WinForms.Internal.IGraphicsEx g,Matrix tm,Brush bkg,Pen pn,Rectangle bounds) {
			if(tm==null) return;
			Matrix saved=g.Transform;
			try {
				g.Transform=tm;
			} catch {
				return;
			}
			if(bkg!=null) g.FillEllipse(bkg,bounds.X,bounds.Y,bounds.Width,bounds.Height);
			if(pn!=null) g.DrawEllipse(pn,bounds.X,bounds.Y,bounds.Width,bounds.Height);
			g.Transform=saved;
		}
		/// <summary>
		/// Builds polygon rings for the base and, when the pyramid is cut flat, for the top. It
		/// draws the faces between the rings in order around the ring, shading each by its place in
		/// that order, then draws a cap. With 3D off it draws an outline instead.
		/// </summary>
		public void Pyramid(
			DravoTec.WinForms.Internal.IGraphicsEx g,DravoTec.WinForms.Internal.Point3D start,DravoTec.WinForms.Internal.Point3D end,
			Brush innerBk,Pen outlined,
			Brush frontBrush,DravoTec.WinForms.Internal.Face face,DravoTec.WinForms.Internal.Flag3D flags,
			int hTrapFactor,int wTrapFactor,int sides) {
			BorderEffect be=(BorderEffect)(int)(face & (DravoTec.WinForms.Internal.Face) 0xffff);
			DravoTec.WinForms.Internal.Point3D originalStart=start,originalEnd=end;
			// Face edges are outlined only with InternalBorder; otherwise the faces are filled and
			// outlined in their own color.
			Pen edgePen=((flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)!=0)?outlined:null;
			// 32 matches the largest side count that BuildRing allows.
			DravoTec.WinForms.Internal.Point3D[] bottomRing=new DravoTec.WinForms.Internal.Point3D[32];
			DravoTec.WinForms.Internal.Point3D[] topRing=new DravoTec.WinForms.Internal.Point3D[32];
			DravoTec.WinForms.Internal.Point3D[] pPs=new DravoTec.WinForms.Internal.Point3D[4];
			DravoTec.WinForms.Internal.Point3D normal;
			int midX=(start.x+end.x) / 2,midY=(start.y+end.y) / 2,midZ=(start.z+end.z) / 2;
			bool horizontal=(flags & DravoTec.WinForms.Internal.Flag3D.Horizontal)!=0;
			bool oddInCenter=((start.x+end.x) & 1)!=0;
			if(horizontal) {
				// Horizontal pyramids are built upright and turned a quarter around the center
				RotateQuarter(ref start,midX,midY);
				// A horizontal pyramid is built upright after start and end are turned a quarter
				// about the center; each face, the outline points and the cap ring are turned back
				// before drawing.
				RotateQuarter(ref end,midX,midY);
				if(start.x>end.x) AdornmentRenderer.Swap(ref start.x,ref end.x);
				if(oddInCenter) end.y--;
			}
			bool reversed=start.y>end.y;
			int height=end.y-start.y;
			int halfWidth=(end.x-start.x)/2;
			int halfDepth=(end.z-start.z)/2;
			bool pointed=true;
			int count;
			double step;
			// Without a slant factor the base ring has its rightmost points snapped to end.x, and
			// the top ring copies it at start.y. With a slant, both rings shrink by insets that
			// grow with distance along the height.
			if(hTrapFactor==0) {
				count=BuildRing(sides,midX,end.y,midZ,halfWidth,halfDepth,bottomRing,out step,end.x);
				for(int i=0; i<count; ++i) topRing[i]=bottomRing[i];
				for(int i=0; i<count; ++i) topRing[i].y=start.y;
			} else {
				int insetX=AdornmentRenderer.Proportion(wTrapFactor,halfWidth,hTrapFactor);
				int insetZ=AdornmentRenderer.Proportion(wTrapFactor,halfDepth,hTrapFactor);
				count=BuildRing(sides,midX,end.y,midZ,halfWidth-insetX,halfDepth-insetZ,bottomRing,out step,-1);
				insetX=AdornmentRenderer.Proportion(wTrapFactor+height,halfWidth,hTrapFactor);
				insetZ=AdornmentRenderer.Proportion(wTrapFactor+height,halfDepth,hTrapFactor);
				if(horizontal) pointed=hTrapFactor-wTrapFactor==end.x-start.x;
				else pointed=hTrapFactor-wTrapFactor==end.y-start.y;
				if(!pointed) BuildRing(sides,midX,start.y,midZ,halfWidth-insetX,halfDepth-insetZ,topRing,out step,-1);
			}
			// The first face drawn is rotated by AngleY in whole ring steps. Example: four sides
			// give a step of π/2; AngleY 30 adds 0 and AngleY 60 adds 1 to the starting index of
			// 1.
			int firstIndex=(count-1)/2;
			if(attributes.Rotated) {
				firstIndex+=(int)Math.Floor(GeometryUtils.DegreesToRadians(attributes.AngleY)/step+0.5);
				firstIndex%=count;
			}
			bool shaded=attributes.Enabled && attributes.Shadow!=Shadow.None && (flags & DravoTec.WinForms.Internal.Flag3D.NoShadow)==0;
			int red,green,blue,alpha,divisor;
			if(shaded) {
				Color color=this.activeColor;
				red=color.R;
				green=color.G;
				blue=color.B;
				alpha=color.A;
				// With 3D off, shading is never on, so the channels are zero, alpha is 255 and the
				// divisor is 1 for the flat raised border.
				divisor=count*((pointed || hTrapFactor!=0)?3:2);
			} else {
				red=green=blue=0;
				alpha=255;
				divisor=1;
			}
			int half=count/2;
			int faceVertexCount=pointed?3:4;
			Point[] outlinePoints=null;
			// Flat outline corners: the base ends come from ring points 1 and 3, and the top is
			// either the apex over the center or the two matching top-ring points.
			if(!attributes.Enabled && (hTrapFactor!=0 || pointed)) {
				outlinePoints=new Point[faceVertexCount];
				outlinePoints[0].X=bottomRing[1].x;
				outlinePoints[0].Y=end.y;
				outlinePoints[1].X=bottomRing[3].x;
				outlinePoints[1].Y=end.y;
				outlinePoints[2].Y=start.y;
				if(pointed) {
					outlinePoints[2].X=(start.x+end.x)/2;
				} else {
					outlinePoints[2].X=topRing[3].x;
					outlinePoints[3].X=topRing[1].x;
					outlinePoints[3].Y=start.y;
				}
				if(horizontal) {
					for(int i=0; i<faceVertexCount; ++i) RotateQuarter(ref outlinePoints[i],midX,midY);
				}
			}
			if(end.y!=start.y) {
				int current=firstIndex,next;
				for(int n=0; n<count; ++n) {
					next=(current+1)%count;
					// For reversed pyramids the pair is swapped so that the faces keep a winding
					// that IsPlaneVisible reads correctly. The swap already leaves the old next in
					// current, which is why current is only advanced by hand when not reversed.
					if(reversed) AdornmentRenderer.Swap(ref current,ref next);
					BuildFacePoints(pointed,pPs,ref start,ref end,bottomRing,topRing,current,next);
					if(horizontal) {
						for(int i=0; i<faceVertexCount; ++i) RotateQuarter(ref pPs[i],midX,midY);
					}
					if(IsPlaneVisible(ref pPs,out normal)) {
						if(shaded) {
							// Shading follows the loop counter n, not the ring index, so faces get
							// darker toward the middle of the drawing order.
							Color shade=ShadeColor(n,alpha,red,green,blue,count,half,divisor);
							Brush brush=new SolidBrush(shade);
							Pen pen=new Pen(shade);
							this.DrawFace(g,pPs,faceVertexCount,brush,pen,edgePen,0);
							pen.Dispose();
							brush.Dispose();
						} else {
							Pen pen=(edgePen!=null)?edgePen:new Pen(innerBk);
							Polygon3D(g,pPs,faceVertexCount,innerBk,pen);
							if(edgePen==null) pen.Dispose();
						}
					}
					if(!reversed) current=next;
				}
			}
			// With 3D off, a pyramid with no outline points falls back to DrawFlatBox on the
			// untouched original coordinates; otherwise the sides, base and top are drawn as
			// lines.
			if(!attributes.Enabled && (flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)==0 &&
				(be!=BorderEffect.None || outlined.Color!=Color.Transparent)) {
				if(outlinePoints==null) {
					this.DrawFlatBox(g,ref originalStart,ref originalEnd,null,outlined,face,flags,be);
				} else {
					Pen shadePen;
					if(be==BorderEffect.Raised) {
						Color shade=ShadeColor(count/4,alpha,red,green,blue,count,half,divisor);
						shadePen=AdornmentRenderer.CreateEffectPen(outlined,shade,be);
					} else {
						shadePen=outlined;
					}
					g.DrawLine(outlined,outlinePoints[0].X,outlinePoints[0].Y,outlinePoints[faceVertexCount-1].X,outlinePoints[faceVertexCount-1].Y);
					if((face & DravoTec.WinForms.Internal.Face.Top)!=0 && !pointed)
						g.DrawLine(outlined,outlinePoints[2].X,outlinePoints[2].Y,outlinePoints[3].X,outlinePoints[3].Y);
					g.DrawLine(shadePen,outlinePoints[1].X,outlinePoints[1].Y,outlinePoints[2].X,outlinePoints[2].Y);
					if((face & DravoTec.WinForms.Internal.Face.Bottom)!=0)
						g.DrawLine(shadePen,outlinePoints[0].X,outlinePoints[0].Y,outlinePoints[1].X,outlinePoints[1].Y);
					if(be==BorderEffect.Raised) shadePen.Dispose();
				}
			}
			// Caps exist only in 3D.
			if(!attributes.Enabled) return;
			Brush capBrush;
			if(shaded) capBrush=(frontBrush!=null)?frontBrush:this.topFaceBrush;
			else capBrush=innerBk;
			DravoTec.WinForms.Internal.Face nearCap=reversed?SecondCapFace:FirstCapFace;
			DravoTec.WinForms.Internal.Face farCap=reversed?FirstCapFace:SecondCapFace;
			bool topVisible;
			// Only the ring about to be drawn as a cap is turned a quarter here, because the rings
			// were built upright.
			if(horizontal) {
				topVisible=IsVisible(reversed?-100:100,0,0,out normal);
				DravoTec.WinForms.Internal.Point3D[] ring=topVisible?topRing:bottomRing;
				for(int i=0; i<count; ++i) RotateQuarter(ref ring[i],midX,midY);
			} else {
				topVisible=IsVisible(0,reversed?-100:100,0,out normal);
			}
			if(topVisible) {
				if((face & nearCap)!=0 && !pointed) Polygon3D(g,topRing,count,capBrush,edgePen);
			} else if((face & farCap)!=0) {
				Polygon3D(g,bottomRing,count,capBrush,edgePen);
			}
		}
		// Fills ring with the points of a horizontal ellipse; returns the number of points used
		static int BuildRing(int sides,int midX,int midY,int midZ,int w,int d,DravoTec.WinForms.Internal.Point3D[]bp3d,out double step,int alignX) {
			// Points come from turning the unit vector (x 0, z 1) by step each pass with the sine
			// and cosine recurrence, then rounding. Example: 4 sides, midX 50, w 20, d 10, midZ 0
			// give (50,z 10),(30,z 0),(50,z -10),(70,z 0). The side count is limited to 2..32.
			sides=Math.Max(Math.Abs(sides),2);
			sides=Math.Min(sides,32);
			step=2 * Math.PI / sides;
			double sinStep=Math.Sin(step);
			double cosStep=Math.Cos(step);
			double cvz=1,cvx=0;
			for(int j=0; j<sides; ++j) {
				bp3d[j].y=midY;
				bp3d[j].x=midX+(int)Math.Floor(w*cvx+0.5);
				bp3d[j].z=midZ+(int)Math.Floor(d*cvz+0.5);
				double nextCvz=cvz*cosStep+cvx*sinStep;
				cvx=cvx*cosStep-cvz*sinStep;
				cvz=nextCvz;
			}
			// An alignX of -1 skips snapping. Otherwise every point sharing the largest x is moved
			// to alignX, so the ring reaches the box edge exactly despite rounding.
			if(alignX==-1) return sides;
			int k=Int32.MinValue;
			int idx=-1;
			for(int j=0; j<sides; ++j) if(bp3d[j].x>k) {
					idx=j;
					k=bp3d[j].x;
				}
			if(idx==-1) return sides;
			for(int j=0; j<sides; ++j) if(bp3d[j].x==k) bp3d[j].x=alignX;
			return sides;
		}
		/// <summary>
		/// A pointed face is the apex above the center at start.y plus two base points at end.y.
		/// Otherwise it is a four-point face between the top and base rings, listed top, base,
		/// base, top.
		/// </summary>
		static void BuildFacePoints(bool pointed,DravoTec.WinForms.Internal.Point3D[]dest,
			ref DravoTec.WinForms.Internal.Point3D start,ref DravoTec.WinForms.Internal.Point3D end,
			DravoTec.WinForms.Internal.Point3D[]bp3D,DravoTec.WinForms.Internal.Point3D[]tp3D,
			int upper,int lower) {
			if(pointed) {
				dest[0].y=start.y;
				dest[0].x=(start.x+end.x) / 2;
				dest[0].z=(start.z+end.z) / 2;
				dest[1].y=dest[2].y=end.y;
				dest[1].x=bp3D[lower].x;
				dest[1].z=bp3D[lower].z;
				dest[2].x=bp3D[upper].x;
				dest[2].z=bp3D[upper].z;
				return;
			}
			dest[0].y=start.y;
			dest[1].y=end.y;
			dest[2].y=end.y;
			dest[3].y=start.y;

			dest[0].x=tp3D[lower].x;
			dest[1].x=bp3D[lower].x;
			dest[2].x=bp3D[upper].x;
			dest[3].x=tp3D[upper].x;
			
			dest[0].z=tp3D[lower].z;
			dest[1].z=bp3D[lower].z;
			dest[2].z=bp3D[upper].z;
			dest[3].z=tp3D[upper].z;
			
		}
		/// <summary>
		/// The darkening k rises from 0 at index 0 to its peak at half and falls back, and each
		/// channel loses k*4/divisor of itself. Example: count 4, divisor 12, red 240 gives 240,
		/// 160, 80 and 160 for indices 0 to 3.
		/// </summary>
		static Color ShadeColor(int index,int alpha,int r,int g,int b,int count,int half,int divisor) {
			int k;
			if(index<half) {
				k=index;
			} else {
				k=count-index;
			}
			return AdornmentRenderer.CloserColor(alpha,r-k*r*4/divisor,g-k*g*4/divisor,b-k*b*4/divisor);
		}
		/// <summary>
		/// A zero diameter draws nothing. The ellipse box reaches diameter pixels on each side of
		/// the projected center, and shading is applied only when a top face brush exists.
		/// </summary>
		public void Sphere(DravoTec.WinForms.Internal.IGraphicsEx g,DravoTec.WinForms.Internal.Point3D start,int diameter,Brush sBrush,Pen outline) {
			if(diameter==0)
				return;

			Point center=Project(ref start);
			DrawShadedEllipse(g,center.X - diameter,center.Y - diameter,diameter * 2,diameter * 2,sBrush,outline,this.topFaceBrush!=null,this.activeColor);
		}
		/// <summary>
		/// Without a shadow the ellipse is filled and outlined plainly. Otherwise a path gradient
		/// is filled, centered at the horizontal middle and one third down the box, from the fourth
		/// face color at the center to the second at the rim.
		/// </summary>
		public static void DrawShadedEllipse(DravoTec.WinForms.Internal.IGraphicsEx g,int x,int y,int dx,int dy,Brush sBrush,Pen outline,bool doShadow,Color color){
			bool fillSimpleWay=!doShadow;
			if(fillSimpleWay){
				g.FillEllipse(sBrush,x,y,dx,dy);
				g.DrawEllipse(outline,x,y,dx,dy);
				return;
			}

			GraphicsPath path=new GraphicsPath();

			path.AddEllipse(x,y,dx,dy);

			PathGradientBrush pathBrush=new PathGradientBrush(path);
			path.Dispose();
			Color c,color1,color2,color3;
			AdornmentRenderer.GetFaceColors(color,out c,out color1,out color2,out color3);
			pathBrush.CenterColor=color3;
			
			pathBrush.CenterPoint=new Point(x+((dx)/2),y+((dy)/3));

				
			pathBrush.SurroundColors=new Color[] {color1};
			g.FillEllipse(pathBrush,x,y,dx,dy);
			g.DrawEllipse(outline,x,y,dx,dy);
			pathBrush.Dispose();
		}
		/// <summary>
		/// Fills a pie, or with PieHole a ring segment made of the outer arc forward and the inner
		/// arc back, then outlines the whole path with InternalBorder or only the arcs without it.
		/// The path is returned for the caller to inspect and dispose.
		/// </summary>
		static GraphicsPath BuildPieSlicePath(DravoTec.WinForms.Internal.IGraphicsEx g,ref Rectangle boundsOut,double a,double extent,Pen outline,Brush sBrush,DravoTec.WinForms.Internal.Flag3D flags,ref Rectangle boundsIn) {
			GraphicsPath gp=new GraphicsPath();
			if((flags & DravoTec.WinForms.Internal.Flag3D.PieHole)==0) {
				gp.AddPie(boundsOut,(float)a,(float)extent);
				g.FillPath(sBrush,gp);
				try {
					if((flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)!=0)
						g.DrawPath(outline,gp);
					else
						g.DrawArc(outline,boundsOut.Left,boundsOut.Top,boundsOut.Width,boundsOut.Height,a,extent);
				}catch(OutOfMemoryException) {}
			}
			else {
				gp.AddArc(boundsOut,(float)a,(float)extent);
				gp.AddArc(boundsIn,(float)(a+extent),(float)(-extent));
				gp.CloseFigure();
				g.FillPath(sBrush,gp);
				try {
					if((flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)!=0)
						g.DrawPath(outline,gp);
					else {
						g.DrawArc(outline,boundsOut.Left,boundsOut.Top,boundsOut.Width,boundsOut.Height,a,extent);
						g.DrawArc(outline,boundsIn.Left,boundsIn.Top,boundsIn.Width,boundsIn.Height,a + extent,-extent);
					}
				}catch(OutOfMemoryException) {}
			}
			return gp;
		}
		
		public void PieSlice(
			DravoTec.WinForms.Internal.IGraphicsEx g,
			ref Rectangle bounds,double startAngle,double extent,
			Brush innerBk,Pen outer,
			DravoTec.WinForms.Internal.Flag3D flags,int depth,ref Rectangle inner,bool cullableFront,bool cullableBack) {
			Color lightColor,color,shadowColor,darkColor;
			AdornmentRenderer.GetFaceColors(this.activeColor,out lightColor,out color,out shadowColor,out darkColor);
			// This changes the caller's pen, and the Inset alignment stays in effect after this
			// call.
			outer.Alignment=PenAlignment.Inset;
			GraphicsPath path;
			Blend blend;
			// With 3D off, a slice that is not cullableBack is drawn flat. A cullableBack slice
			// gets a radial gradient; with a hole whose inner width is half the outer width, the
			// blend positions become 0, 0.2, 0.3, 0.5 and 1.
			if(!attributes.Enabled) {
				if(!cullableBack) {
					path=BuildPieSlicePath(g,ref bounds,startAngle,extent,outer,innerBk,flags,ref inner);
					path.Dispose();
					return;
				}
				path=new GraphicsPath();
				path.AddEllipse(bounds);
				PathGradientBrush pathBrush=new PathGradientBrush(path);
				path.Dispose();
				if((flags & DravoTec.WinForms.Internal.Flag3D.PieHole)==0) {
					blend=new Blend(3);
					blend.Factors[0]=1; blend.Factors[1]=0; blend.Factors[2]=0;
					blend.Positions[0]=0; blend.Positions[1]=0.2f; blend.Positions[2]=1;
				} else {
					blend=new Blend(5);
					float holeRatio=((float)bounds.Width-(float)inner.Width)/bounds.Width;
					blend.Factors[0]=1; blend.Factors[1]=0; blend.Factors[2]=0; blend.Factors[3]=1; blend.Factors[4]=1;
					blend.Positions[0]=0;
					blend.Positions[1]=holeRatio/2.5f;
					blend.Positions[2]=holeRatio/1.66f;
					blend.Positions[3]=holeRatio;
					blend.Positions[4]=1;
				}
				pathBrush.Blend=blend;
				pathBrush.CenterColor=color;
				pathBrush.SurroundColors=new Color[] {this.activeColor};
				path=BuildPieSlicePath(g,ref bounds,startAngle,extent,outer,pathBrush,flags,ref inner);
				pathBrush.Dispose();
				path.Dispose();
				return;
			}

			double startNorm=startAngle,endNorm=startAngle+extent;
			GeometryUtils.NormalizeAngle(ref startNorm);
			GeometryUtils.NormalizeAngle(ref endNorm);
			LinearGradientBrush gradient=null;
			Brush sideBrush;
			// With no shadow the walls use the side brush; otherwise a horizontal gradient across
			// the bounds is built here and disposed after both walls.
			if(attributes.Shadow==Shadow.None) {
				sideBrush=this.sideFaceBrush;
			} else {
				gradient=new LinearGradientBrush(bounds,color,this.activeColor,LinearGradientMode.Horizontal);
				sideBrush=gradient;
			}

			// Inner wall of a doughnut slice
			if((flags & DravoTec.WinForms.Internal.Flag3D.PieHole)!=0 && (startNorm>180 || endNorm>180 || Math.Abs(extent)>180)) {
				// GDI+ angles run clockwise from the x axis with y pointing down, so angles above
				// 180 lie on the far half, where the inner wall of the hole can be seen.
				if(gradient!=null) {
					blend=new Blend(3);
					blend.Factors[0]=1; blend.Factors[1]=0; blend.Factors[2]=1;
					blend.Positions[0]=0; blend.Positions[1]=0.5f; blend.Positions[2]=1;
					gradient.Blend=blend;
				}
				// The wall is the region between the top ellipse and a copy shifted down by depth,
				// widened by one pixel on each side.
				Rectangle innerBottom=new Rectangle(new Point(inner.Left,inner.Top+depth),inner.Size);
				path=new GraphicsPath();
				path.AddArc(inner.Left-1,inner.Top-1,inner.Width+2,inner.Height+2,(float)startAngle,(float)extent);
				path.AddArc(innerBottom.Left-1,innerBottom.Top-1,innerBottom.Width+2,innerBottom.Height+2,(float)(startAngle+extent),(float)(-extent));
				path.CloseFigure();
				if((flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)!=0) {
					g.DrawPath(outer,path);
				} else {
					g.DrawArc(outer,bounds.Left,bounds.Top,bounds.Width,bounds.Height,startAngle,extent);
					g.DrawArc(outer,inner.Left,inner.Top,inner.Width,inner.Height,startAngle+extent,-extent);
				}
				g.FillPath(sideBrush,path);
				path.Dispose();
			}

			// Outer wall, split in two when the slice crosses the back of the pie
			if(startNorm<180 || endNorm<180 || Math.Abs(extent)>180) {
				// Angles below 180 lie on the near half, where the outer rim can be seen. A slice
				// longer than 180 with both ends on the near half wraps round the back, so it is
				// drawn in two passes split at 0 and at 180.
				if(gradient!=null) {
					blend=new Blend(3);
					blend.Factors[0]=0; blend.Factors[1]=1; blend.Factors[2]=0;
					blend.Positions[0]=0; blend.Positions[1]=0.5f; blend.Positions[2]=1;
					gradient.Blend=blend;
				}
				Rectangle outerBottom=new Rectangle(new Point(bounds.Left,bounds.Top+depth),bounds.Size);
				int passes=1;
				bool split=false;
				if(Math.Abs(extent)>180 && startNorm<180 && endNorm<180) {
					passes=2;
					split=true;
				}
				while(passes--!=0) {
					float from=(float)startNorm,to=(float)endNorm;
					if(split) {
						if(passes==1) {
							if(extent>0) to=0;
							else from=180;
						} else {
							if(extent<0) to=0;
							else from=180;
						}
					}
					// Ends on the far half are clamped to 0 or 180, depending on the sweep
					// direction, so each pass draws only near-half rim.
					if(from>180) from=(extent<0)?180f:0f;
					if(to>180) to=(extent<0)?0f:180f;
					path=new GraphicsPath();
					path.AddArc(bounds.Left,bounds.Top,bounds.Width,bounds.Height,from,to-from);
					path.AddArc(outerBottom.Left,outerBottom.Top,outerBottom.Width,outerBottom.Height,to,from-to);
					path.CloseFigure();
					path.FillMode=System.Drawing.Drawing2D.FillMode.Winding;
					g.FillPath(sideBrush,path);
					if((flags & DravoTec.WinForms.Internal.Flag3D.InternalBorder)==0) {
						g.DrawArc(outer,bounds.Left,bounds.Top,bounds.Width,bounds.Height,from,to-from);
						g.DrawArc(outer,outerBottom.Left,outerBottom.Top,bounds.Width,bounds.Height,to,from-to);
						// Where a pass ends at 0 or 180, a vertical rim line of depth+1 pixels is
						// drawn at the right or left extreme of the ellipse.
						int midY=(bounds.Y+bounds.Bottom)/2;
						if(to==0 || from==0) g.DrawLine(outer,bounds.Right,midY,bounds.Right,midY+depth+1);
						if(to==180 || from==180) g.DrawLine(outer,bounds.X,midY,bounds.X,midY+depth+1);
					} else {
						g.DrawPath(outer,path);
					}
					path.Dispose();
				}
			}
			if(gradient!=null) gradient.Dispose();

			// The top surface is drawn last, over both walls.
			path=BuildPieSlicePath(g,ref bounds,startAngle,extent,outer,innerBk,flags,ref inner);
			if(cullableFront) {
				// Collect the slice corners from the path to draw its cut faces
				Point[] edges=new Point[4];
				int found=0;
				PointF[] points=path.PathPoints;
				byte[] types=path.PathTypes;
				// Corners come from the path's start point (type 0), the two ends of each straight
				// line (type 1) and any point with the close flag (bit 128). Bézier points in
				// between are skipped.
				for(int i=0; i<points.Length; ++i) {
					PointF pt=points[i];
					if(types[i]==0) {
						edges[found].X=(int)pt.X;
						edges[found++].Y=(int)pt.Y;
					} else if(types[i]==1) {
						edges[found].X=(int)points[i-1].X;
						edges[found++].Y=(int)points[i-1].Y;
						edges[found].X=(int)pt.X;
						edges[found++].Y=(int)pt.Y;
					} else if((types[i] & 128)!=0) {
						edges[found].X=(int)pt.X;
						edges[found++].Y=(int)pt.Y;
					}
				}
				Point[] side=new Point[4];
				// The corners are paired 0 with 3 and 1 with 2, and each pair is extruded down by
				// depth into a cut face. The face is drawn only when its pair lies more than one
				// pixel apart in x in the direction of the sweep.
				if((extent>0 && edges[0].X+1<edges[3].X) || (extent<0 && edges[0].X>edges[3].X+1)) {
					side[0]=edges[0];
					side[1]=edges[3];
					side[2]=edges[3];
					side[2].Y+=depth;
					side[3]=edges[0];
					side[3].Y+=depth;
					g.FillPolygon(this.sideFaceBrush,side);
					g.DrawPolygon(outer,side);
				}
				if((extent>0 && edges[2].X+1<edges[1].X) || (extent<0 && edges[2].X>edges[1].X+1)) {
					side[0]=edges[1];
					side[1]=edges[2];
					side[2]=edges[2];
					side[2].Y+=depth;
					side[3]=edges[1];
					side[3].Y+=depth;
					g.FillPolygon(this.sideFaceBrush,side);
					g.DrawPolygon(outer,side);
				}
			}
			// The side brush used for the cut faces belongs to SelectColor's set; only the path is
			// disposed here.
			path.Dispose();
		}
#endregion
	}

}

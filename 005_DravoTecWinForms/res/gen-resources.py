# Writes Borders.restext and Tools.Commands.restext beside this script (plain values, see their comments).
import struct, base64, os
here=os.path.dirname(os.path.abspath(__file__))
def s(x):
    b=x.encode('utf-8'); assert len(b)<128
    return bytes([len(b)])+b
def n(*v): return b''.join(struct.pack('<h',x) for x in v)
types=["Embed","Emboss","Arch","ArchThick","ArchStroke","ArchStrokeThick","Solid","SolidRivet","SolidLines","SolidLinesRivet","Open","OpenRivet","OpenLines","OpenLinesRivet","Colonial","Slide","Rounded","RoundedCaption","RoundedShadow","RoundedCaptionShadow","Aqua","Butterfly","Gel","Museum","Pulsar"]
def entry(name):
    d=s("InternalRectObj")+s("Color")+s(name)+s(name)
    d+=n(0,0,0,0)*4      # outer, inner, left, client
    d+=n(0,0,0,0)        # right
    d+=n(1)              # border width
    d+=n(0,0,0,0)        # top
    d+=n(0)              # spacing
    d+=n(0,0,0,0)*2      # shadow, highlight
    d+=n(0)              # inner edges
    d+=n(0,0,0,0)        # extra
    d+=n(0)              # gradient stops
    d+=n(0,0)+n(0,0)     # border sheet cells, mask sheet cells
    return base64.b64encode(d).decode()
out=[]
out.append("; Border skins of the adornments, one set for every resource set ImageBorder loads")
out.append("; (DravoTec.WinForms.Adornments.Res.<set>.resources, see the csproj). Every border is the")
out.append("; plainest one: a 1-pixel simple border (InternalRectObj, SimpleBorderType Color), no")
out.append("; rectangles, no edges, no gradient stops and no sprite cells; its images (ImgBorder.bmp,")
out.append("; ImgMask.bmp) are not stored, ResourceSetReader.LoadImage gives blank ones.")
out.append("; ResourceSetReader.OpenEntry reads each entry as Base64 of a BinaryReader stream; the values,")
out.append("; in read order (BorderPainter.ReadBorder, then SpriteSheet.LoadCells twice), are:")
out.append(";   string Flags=InternalRectObj, string SimpleBorderType=Color, string Title=<type>, string Name=<type>,")
out.append(";   int16 x4 Outer/Inner/Left/Client/Right=0, int16 BorderWidth=1, int16 x4 Top=0, int16 BorderSpacing=0,")
out.append(";   int16 x4 Shadow/Highlight=0, int16 InnerEdges=0, int16 x4 Extra=0, int16 GradientStops=0,")
out.append(";   int16 cells=0, int16 stored cells=0 (border sheet), the same for the mask sheet.")
out.append("; Regenerate with res/gen-resources.py.")
out.append("border.txt="+entry("border"))
for t in types: out.append(t+".txt="+entry(t))
open(os.path.join(here,"Borders.restext"),"w").write("\n".join(out)+"\n")

# command table: ids CommandId.FirstPredefined (34) .. Zoom400 (66)
names=["FirstPredefined","Font","Gallery","LastPredefined","LegendBox","Line","LoadPersonalized","MenuBar","Options","PageSetup","PaletteSelector","PointLabels","Print","PrintDialog","PrintPreview","RestoreDefaults","Rotate","RotateX","RotateY","SavePersonalized","SendSeriesToBack","Show3D","StackedNo","TextColor","ToolBar","ToolLeft","ToolTop","View3D","Zoom","Zoom100","Zoom150","Zoom200","Zoom400"]
import re
texts=[re.sub(r'(?<=[a-z])(?=[A-Z0-9])',' ',x) for x in names]
d=struct.pack('<i',len(names))
for i,_ in enumerate(names): d+=struct.pack('<iiii',i,0,0,0)
out=[]
out.append("; Command table of the chart's tool and menu bars (Chart.EnsureCommands, CommandCollection.Init).")
out.append("; Record i is command CommandId.FirstPredefined + i (34 .. 66, FirstPredefined .. Zoom400); its text is")
out.append("; the entry named i. Commands=Base64 of: int32 count, then per record int32 image index (= i),")
out.append("; int32 style (0), int32 name offset (0), int32 sub-command count (0). The icon strip (Image)")
out.append("; is not stored: CommandCollection.LoadImage gives a blank one. Regenerate with res/gen-resources.py.")
out.append("Commands="+base64.b64encode(d).decode())
for i,t in enumerate(texts): out.append("%d=%s"%(i,t))
open(os.path.join(here,"Tools.Commands.restext"),"w").write("\n".join(out)+"\n")

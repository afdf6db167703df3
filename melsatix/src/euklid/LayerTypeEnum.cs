
namespace euklid
{
	/// <summary>
	/// Referenz auf Esri ShapeFile Specs
	/// http://www.esri.com/library/whitepapers/pdfs/shapefile.pdf
	/// http://web7.whitehouse.gov/omb/egov/documents/sfspec.doc
	/// </summary>
	/// 
	public enum LayerTypeEnum {Point=0,Line=1,Poly=2,PolyFace=3,MultiPoint=4,Count=5,Undefined=-1,MainPoly=0,Hole=1};
}

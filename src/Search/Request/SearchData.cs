/*
 * Builds JSON request bodies for a search service, either from a text query with an envelope and
 * center point, or from a point with a merge flag and WKT text. Both constructors create a WGS 84
 * (EPSG 4326) geographic reference and project the given geometries into it in place. The getters
 * read the stored fields and concatenate JSON by hand, and getSearchData and getSearchPointData
 * combine the center and bbox fragments into one object.
 */
using System;
using System.Linq;
using ESRI.ArcGIS.Geometry;

namespace MilaTro.Engine.PrileNor.Services.Search.Request
{
	public class SearchData
	{
		private IPoint centerPoint;

		private IEnvelope envelope;

		private ISpatialReference spatialReferenceBase;

		private string query;

		private string teryt;

		private bool geomMerge;

		private string wkt;

		private bool isProjected;

		/// <summary>
		/// Text-search constructor. The reference check compares against the instance just created,
		/// by reference, so any other object (even an equal one) leads to projection. Project
		/// changes the caller's envelope and point objects themselves.
		/// </summary>
		public SearchData(string _query, IEnvelope _envelope, IPoint _centerPoint, ISpatialReference _spatialReferenceBase)
		{
			wkt = null;
			isProjected = false;
			spatialReferenceBase = makeSDESpatialReference4326();
			query = _query;
			envelope = _envelope;
			centerPoint = _centerPoint;
			if (_spatialReferenceBase == spatialReferenceBase)
			{
				return;
			}
			if (envelope != null)
			{
				envelope.Project(spatialReferenceBase);
			}
			if (centerPoint != null)
			{
				centerPoint.Project(spatialReferenceBase);
			}
			isProjected = true;
		}

		/// <summary>
		/// Point-search constructor: stores the merge flag and WKT text, and projects only the
		/// point.
		/// </summary>
		public SearchData(IPoint _Point, bool _geomMerge, string _wkt, ISpatialReference _spatialReferenceBase)
		{
			wkt = null;
			isProjected = false;
			spatialReferenceBase = makeSDESpatialReference4326();
			centerPoint = _Point;
			geomMerge = _geomMerge;
			wkt = _wkt;
			if (_spatialReferenceBase != spatialReferenceBase)
			{
				centerPoint.Project(spatialReferenceBase);
				isProjected = true;
			}
		}

		public string getQuery()
		{
			return query;
		}

		/// <summary>
		/// Latitudes come from Y and longitudes from X. Replacing commas keeps the numbers valid
		/// JSON under decimal-comma cultures, e.g. 52,5 becomes 52.5. Returns null for a missing or
		/// empty envelope.
		/// </summary>
		public string getBBox()
		{
			return ((envelope != null) && !envelope.IsEmpty) ? string.Concat(new string[]
			{
				" \"bbox\":{\"minLat\":", 
				envelope.YMin.ToString().Replace(",", "."), 
				",\"maxLat\":", 
				envelope.YMax.ToString().Replace(",", "."), 
				",\"minLon\":", 
				envelope.XMin.ToString().Replace(",", "."), 
				",\"maxLon\":", 
				envelope.XMax.ToString().Replace(",", "."), 
				"}"
			}) : null;
		}

		public string getCenter()
		{
			return ((centerPoint != null) && !centerPoint.IsEmpty) ? string.Concat(new string[]
			{
				"\"point\":{\"x\":", 
				centerPoint.X.ToString().Replace(",", "."), 
				",\"y\":", 
				centerPoint.Y.ToString().Replace(",", "."), 
				"}"
			}) : null;
		}

		/// <summary>
		/// Same as getCenter, but with X and Y swapped, so "x" holds Y.
		/// </summary>
		public string getCenter2()
		{
			return ((centerPoint != null) && !centerPoint.IsEmpty) ? string.Concat(new string[]
			{
				"\"point\":{\"x\":", 
				centerPoint.Y.ToString().Replace(",", "."), 
				",\"y\":", 
				centerPoint.X.ToString().Replace(",", "."), 
				"}"
			}) : null;
		}

		public string getSearchData()
		{
			string text = "{";
			// Without a query no request is built, and null is returned.
			if (String.IsNullOrEmpty(query))
			{
				return null;
			}
			// Backslashes and quotes in the query are escaped, so they stay inside the JSON string.
			text += "\"query\":\"" + query.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			if (!String.IsNullOrEmpty(getCenter()))
			{
				text = text + "," + getCenter();
			}
			if (!String.IsNullOrEmpty(getBBox()))
			{
				text = text + " ," + getBBox();
			}
			text += ",\"filter\": {}";
			return text + "}";
		}

		public string getSearchPointData()
		{
			string text = "{";
			if (!String.IsNullOrEmpty(getCenter2()))
			{
				text += getCenter2();
			}
			if (!geomMerge)
			{
				text += " , \"geomMerge\":false";
			}
			else
			{
				text += " , \"geomMerge\":true";
			}
			if (!String.IsNullOrEmpty(wkt))
			{
				text += " , \"wkt\":\"" + wkt + "\"";
			}
			return text + "}";
		}

		/// <summary>
		/// Each call builds a new geographic WGS 84 reference, with its domain taken from the
		/// system's horizon and a default XY tolerance. Exceptions are swallowed, so the result is
		/// null on failure.
		/// </summary>
		public ISpatialReference makeSDESpatialReference4326()
		{
			ISpatialReferenceFactory spatialReferenceFactory = new SpatialReferenceEnvironmentClass();
			ISpatialReference sde_sr = null;
			try
			{
				ISpatialReferenceResolution sde_ssr = spatialReferenceFactory.CreateGeographicCoordinateSystem(4326) as ISpatialReferenceResolution;
				sde_ssr.ConstructFromHorizon();
				ISpatialReferenceTolerance sde_str = sde_ssr as ISpatialReferenceTolerance;
				sde_str.SetDefaultXYTolerance();
				sde_sr = sde_ssr as ISpatialReference;
			}
			catch (Exception)
			{
			}
			return sde_sr;
		}
	}
}

// PointNatureType is the name several files use for Point.PointNature.
global using PointNatureType = PointCommon.Point.PointNature;

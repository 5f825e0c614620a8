// Stand-in for the Water4 standard water's quality levels.
public enum WaterQuality { Low, Medium, High }

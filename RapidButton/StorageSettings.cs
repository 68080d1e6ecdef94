/*
 * Holds the export choices as plain settable properties. A fresh instance starts at worksheet
 * "iButton Data", column A and row 5, in Celsius, with no gap between blocks and with serial
 * numbers and tags left out.
 */
using System;
using ButtonInterface;

namespace RapidButton
{
  /// <summary>
  /// Settings for exporting to Excel for Save-To-Excel
  /// </summary>
  public class StorageSettings
  {
    public String FilePath { get; set; }
    public String Worksheet { get; set; } = "iButton Data";
    public String FirstColumn { get; set; } = "A";
    public int FirstRow { get; set; } = 5;
    public ChannelUnits TemperatureUnit { get; set; } = ChannelUnits.DegreesCelsius;
    public int GapBetweenBlocks { get; set; } = 0;
    public Boolean SaveSerialNumbers { get; set; } = false;
    public Boolean SaveTags { get; set; } = false;
  }
}

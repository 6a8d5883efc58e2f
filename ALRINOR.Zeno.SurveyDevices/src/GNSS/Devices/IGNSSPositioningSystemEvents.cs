/*
 * Declares change events for position, antenna height, lost position, DOP values, position
 * accuracy and solution type.
 */
namespace ALRINOR.Zeno.GNSS.Devices
{
	internal interface IGNSSPositioningSystemEvents
	{
		event GNSSPositioningSystemEvents.OnNewPositionEventHandler OnNewPosition;
		event GNSSPositioningSystemEvents.OnAntennaHeightChangedEventHandler OnAntennaHeightChanged;
		event GNSSPositioningSystemEvents.OnPositionLostEventHandler OnPositionLost;
		event GNSSPositioningSystemEvents.OnDOPValuesChangedEventHandler OnDOPValuesChanged;
		event GNSSPositioningSystemEvents.OnPositionAccuracyChangedEventHandler OnPositionAccuracyChanged;
		event GNSSPositioningSystemEvents.OnPositionTypeChangedEventHandler OnPositionTypeChanged;
	}
}

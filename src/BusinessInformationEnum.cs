/// <summary>
/// Names of stored business values: keys, API, device id and neighbouring media.
/// </summary>
public enum BusinessInformationEnum
{
    ApiKey,
    AuthKey,
    CollectionKey,
    Api,
    DeviceId,
    PreviousMedia,
    NextMedia
}

/*
 * Exposes an RRConfig instance through the shared IWService Instance and Manager pattern.
 */
using UnityEngine;

public class ConfigService : IWService<ConfigService, RRConfig>
{
}

/// <summary>
/// Called once with the result of a NetworkHandler request.
/// </summary>
public delegate void OnNetworkResult(NetworkResult result);

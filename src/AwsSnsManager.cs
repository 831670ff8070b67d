using System;
using System.Threading.Tasks;
using UnityEngine;
using Amazon;
using Amazon.Runtime;
using Amazon.SimpleNotificationService;
using Amazon.SimpleNotificationService.Model;

/// <summary>
/// プッシュ通知のためにこの端末を Amazon SNS に登録する（GameManager.awsSnsManager）.
/// RegisterDevice sends CreatePlatformEndpoint for deviceToken under platformApplicationArn with
/// the real AWS SDK. Service URL, region, ARN and credentials come from the fields the scene sets;
/// with no access key the request is sent unsigned. It runs as a Task (RegisterTask) so the frame
/// is not held; failures are logged, never thrown.
/// </summary>
public class AwsSnsManager : MonoBehaviour
{
    public string serviceUrl = string.Empty;            //空なら region の AWS のエンドポイント
    public string region = "ap-northeast-1";
    public string platformApplicationArn = string.Empty;
    public string accessKey = string.Empty;
    public string secretKey = string.Empty;
    public string deviceToken = string.Empty;           //プッシュ通知サービスから受け取った端末のトークン

    //登録で受け取ったエンドポイントの ARN（未登録なら空）
    public string EndpointArn { get; private set; } = string.Empty;

    public Task RegisterTask { get; private set; } = Task.CompletedTask;

    public void RegisterDevice()
    {
        if (string.IsNullOrEmpty(deviceToken) || string.IsNullOrEmpty(platformApplicationArn))
        {
            Debug.LogWarning("AwsSnsManager: no device token or platform application ARN; the device is not registered.");
            return;
        }
        RegisterTask = RegisterDeviceAsync(deviceToken);
    }

    private async Task RegisterDeviceAsync(string token)
    {
        try
        {
            AmazonSimpleNotificationServiceConfig config = new AmazonSimpleNotificationServiceConfig();
            if (!string.IsNullOrEmpty(serviceUrl))
            {
                config.ServiceURL = serviceUrl;
                config.AuthenticationRegion = region;
            }
            else
            {
                config.RegionEndpoint = RegionEndpoint.GetBySystemName(region);
            }

            AWSCredentials credentials;
            if (!string.IsNullOrEmpty(accessKey))
            {
                credentials = new BasicAWSCredentials(accessKey, secretKey);
            }
            else
            {
                credentials = new AnonymousAWSCredentials();
            }

            using (AmazonSimpleNotificationServiceClient client = new AmazonSimpleNotificationServiceClient(credentials, config))
            {
                CreatePlatformEndpointRequest request = new CreatePlatformEndpointRequest();
                request.PlatformApplicationArn = platformApplicationArn;
                request.Token = token;

                CreatePlatformEndpointResponse response = await client.CreatePlatformEndpointAsync(request).ConfigureAwait(false);
                EndpointArn = response.EndpointArn;
                Debug.Log("AwsSnsManager: registered, EndpointArn " + EndpointArn);
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("AwsSnsManager: registration failed: " + e.Message);
        }
    }
}

/*
 * Builds the three clients from one settings object, and the access and BSOS clients share a
 * single auth client instance. The steps run in a fixed order. A failed link ends the program with
 * exit code 1 before anything else is sent. The four uploads all carry the id from
 * StartDataTransactionAsync and come before the commit. The replenishment download and
 * acknowledgement both use the transaction fetched just before them. Exit code 0 covers a full run
 * and also a run with no waiting replenishment.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Daldetro.Bsos.Contracts;
using Wms.Bsos.Api.Client;
using Wms.Bsos.Api.Client.Models;

// Links a device, lists the devices, uploads master data in one data transaction and downloads
// and acknowledges the waiting replenishment transaction.
// Arguments: [base URI of the services] [folder of the .ndjson files] [upload page size]
var baseUri = args.Length > 0 ? args[0] : "http://127.0.0.1:5080";
var dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
// A third argument that is not an integer makes int.Parse throw FormatException before any request
// is sent.
var pageSize = args.Length > 2 ? int.Parse(args[2]) : 2;

// Each URI is the base plus /auth, /access or /bsos, the prefixes under which StandIn maps its
// route groups.
var settings = new BsosApiClientSettings
{
    GaltelixAuthApiUri = baseUri + "/auth", GaltelixAccessApiUri = baseUri + "/access", BsosApiUri = baseUri + "/bsos"
};
var authClient = new AuthApiClient(settings);
var accessClient = new AccessApiClient(settings, authClient);
var bsosClient = new BsosApiClient(settings, authClient);

var link = await accessClient.LinkDeviceAsync();
if (!link.Success)
{
    Console.WriteLine($"Linking failed: {link.ReasonForFailure}");
    return 1;
}

File.WriteAllBytes("device-qr.jpg", Convert.FromBase64String(link.QrCodeImageAsBase64));
Console.WriteLine($"Linked device {link.DeviceId}, expires {link.ExpiredAt:u}; QR code in device-qr.jpg");

foreach (var device in await bsosClient.GetDevicesAsync())
{
    Console.WriteLine($"Device {device.Id}: {device.Name}");
}

Stream Open(string name) => File.OpenRead(Path.Combine(dataFolder, name));
// All four files are opened here, before the transaction starts, so a missing file throws before
// any data transaction is opened.
var upload = new UploadDataRequest(Open("barcodes.ndjson"), Open("products.ndjson"), Open("departments.ndjson"), Open("users.ndjson"), pageSize);
var transactionId = await bsosClient.StartDataTransactionAsync();
await bsosClient.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<Barcode>.CreateInstance(upload.BarcodeStream, upload.UploadPageSize));
await bsosClient.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<Product>.CreateInstance(upload.ProductStream, upload.UploadPageSize));
await bsosClient.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<Department>.CreateInstance(upload.DepartmentStream, upload.UploadPageSize));
await bsosClient.TransactionalUploadAsync(transactionId, TransactionalUploadRequest<User>.CreateInstance(upload.UsersStream, upload.UploadPageSize));
await bsosClient.CommitDataTransactionAsync(transactionId);
Console.WriteLine($"Committed master data in data transaction {transactionId}");

var replenishment = await bsosClient.GetReplenishmentTransactionAsync();
// A null result counts as nothing waiting and ends the run with code 0.
if (replenishment == null)
{
    Console.WriteLine("No replenishment transaction waits");
    return 0;
}

var lines = await bsosClient.DownloadReplenishmentLinesAsync(
    new DownloadReplenishmentRequest {TransactionId = replenishment.Id, HandlerId = replenishment.BlockedByHandlerId});
Console.WriteLine($"Downloaded {lines.Count} lines of replenishment transaction {replenishment.Id}");
await bsosClient.AcknowledgeReplenishmentTransactionAsync(replenishment);
Console.WriteLine($"Acknowledged replenishment transaction {replenishment.Id}");
return 0;

// The start: plays the engine's part for the 360 tour. It builds the tour's scene in code, runs
// the stand-in's frame loop, clicks the hotspot and prints the shot shown before and after.
using System;
using UnityEngine;
using UnityEngine.Video;
using valteRo.AppBuilder;

var camera = new GameObject("Main Camera");
camera.AddComponent<Camera>();
camera.AddComponent<GyroCamera>();

var hotspot = new GameObject("Hotspot");
hotspot.SetActive(false);
hotspot.AddComponent<SphereCollider>();
hotspot.AddComponent<Button3D>();
hotspot.AddComponent<BillboardObject>();

// Blank placeholders stand for the photos.
var lobby = new Shot360 { shotName = "Lobby", photo = new Texture2D(2, 1) };
var garden = new Shot360 { shotName = "Garden", photo = new Texture2D(2, 1) };
lobby.dst.Add(garden);
lobby.dstPos.Add(new Vector3(0, 0, 5));
garden.dst.Add(lobby);
garden.dstPos.Add(new Vector3(0, 0, 5));

var sphere = new GameObject("Sphere360");
sphere.SetActive(false);
sphere.AddComponent<MeshRenderer>().sharedMaterial = new Material();
sphere.AddComponent<VideoPlayer>();
sphere.AddComponent<Animator>();
var tour = sphere.AddComponent<Sphere360>();
tour.shots.Add(lobby);
tour.shots.Add(garden);
tour.destinationPrefab = hotspot;
sphere.SetActive(true);

StandIn.Run(0.5f);
Console.WriteLine("Shot shown: " + tour.currentShot.shotName);

// The hotspot stands straight ahead, at the centre of the screen.
Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2);
Input.SetMouseButton(0, true);
StandIn.Frame();
Input.SetMouseButton(0, false);
StandIn.Frame();
StandIn.Run(1f);
Console.WriteLine("Shot shown: " + tour.currentShot.shotName);

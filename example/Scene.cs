/*
 * Builds the object graph the example runs on, by hand, in place of a saved scene. First comes a
 * Settings object with fixed ad choices, then cameras, sub-controllers, environment, generator,
 * control, counter, character, element pools, notifications, screens and popups. Last comes the
 * Controller, which receives them all. Make records every component it creates in entities, and at
 * the end each recorded Entity or generator Components is given the Controller. Screens, popups,
 * notifications and prefabs start inactive, and each pool copies its inactive prefab.
 */
using System.Collections.Generic;
using Telretor.Application;
using Telretor.Application.Entities;
using Telretor.Application.Popups;
using Telretor.Platform;
using UnityEngine;
using Screens = Telretor.Application.Screens;
using Text = Telretor.Entities.Text;

namespace Telretor.Example
{
    /// <summary>
    /// Builds what the game's Unity scene holds: the objects, their references and their inspector
    /// settings. Scripts are added in the order their Start needs; the Controller comes last.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Filled anew on each Build by Make, and by Hidden, Label, Prefab and Pool through it.
        /// Settings, Elements, the Controller, the character's shadow and the song AudioSources are
        /// created directly and are not in this list.
        /// </summary>
        static List<Component> entities;

        public static Controller Build()
        {
            // Frame is cleared and the list renewed before anything is made, so a second Build
            // never hands its controller to the previous scene's components.
            Frame.Clear();
            entities = new List<Component>();

            Settings settings = new GameObject("settings").AddComponent<Settings>();
            settings.vendor = Settings.Vendor.HEYZAP;
            settings.publisher = Settings.Publisher.KETCHAPP;
            settings.heyzap = "telretor-heyzap";
            settings.iron = "telretor-iron";
            // The interstitial and square frequency of 3 come back out through
            // Settings.GetInterstitialFrequency and GetSquareFrequency.
            settings.ads.interstitial = new Ad.InterstitialSettings { display = Ad.InterstitialDisplaySettings.STATIC, fetch = Ad.FetchSettings.FETCH_STATIC, frequency = 3 };
            settings.ads.incentivized = new Ad.IncentivizedSettings { display = Ad.DisplaySettings.DISPLAY, fetch = Ad.FetchSettings.FETCH_STATIC };
            settings.ads.video = new Ad.VideoSettings { display = Ad.DisplaySettings.DISPLAY, fetch = Ad.FetchSettings.FETCH_STATIC };
            settings.ads.banner = new Ad.BannerSettings { display = Ad.BannerDisplaySettings.STATIC };
            settings.ads.promotion = new Ad.PromotionSettings { display = Ad.DisplaySettings.DISPLAY };
            settings.ads.square = new Ad.SquareSettings { display = Ad.DisplaySettings.DISPLAY, frequency = 3 };

            // Cameras, Controllers, Screens and Popups are structs: their fields are set one by
            // one on unassigned locals, and the compiler needs every field set before the whole
            // value is copied into the controller further down.
            Controller.Cameras cameras;
            cameras.parent = Make<Node>("cameras");
            cameras.main = Make<Node>("camera.main", cameras.parent);
            cameras.main.gameObject.AddComponent<Camera>();
            cameras.ui = Make<Node>("camera.ui");
            cameras.ui.gameObject.AddComponent<Camera>();

            Controller.Controllers controllers;
            controllers.songs = Make<ControllerSongs>("songs");
            // Five sources, named song.1 to song.5, each hold a clip of the same name; the first
            // of them is also made the current source.
            controllers.songs.audioSources = new AudioSource[5];
            for (int i = 0; i < 5; i++)
            {
                controllers.songs.audioSources[i] = new GameObject("song." + (i + 1)).AddComponent<AudioSource>();
                controllers.songs.audioSources[i].clip = new AudioClip { name = "song." + (i + 1) };
            }
            controllers.songs.audioSource = controllers.songs.audioSources[0];
            controllers.songs.currentPosition = new PlatePosition();
            controllers.songs.distanceStart = 8;
            controllers.songs.distanceInc = 0.5f;
            controllers.songs.texts.time = Label("songs.time", null);
            // A further AudioSource on the songs object itself, apart from the five held in
            // audioSources.
            controllers.songs.gameObject.AddComponent<AudioSource>();

            Environment environment = Make<Environment>("environment");
            // The background is a child of environment, while the track given as
            // environment.parent stays at the root.
            environment.background = Make<Node>("background", environment);
            environment.background.gameObject.AddComponent<Renderer>();
            environment.parent = Make<Node>("track");

            Generator generator = Make<Generator>("generator");
            generator.distance = 60;
            generator.components.plate = Make<Telretor.Application.Generators.Plate>("generator.plate", generator);
            generator.components.plate.active = true;
            generator.components.plate.plateColor = Color.white;
            // Only the plate component of the generator is set up and made active.
            generator.components.plate.settings.plate = new Telretor.Application.Generators.Plate.PlateSettings { active = true, minSize = 2, maxSize = 4, size = new Vector3(4, 1, 4), space = new Vector3(3, 0, 0) };

            Control control = Make<Control>("control");
            control.scale = 100;
            control.factor = 5;
            control.cameraPositionRange = 2;
            control.cameraPositionFactor = 0.5f;
            control.elementPositionRange = 5;

            Counter counter = Make<Counter>("counter");
            counter.currency = Make<Node>("counter.currency", counter);
            counter.texts.currency = Label("counter.currency.text", counter);
            counter.texts.time = Label("counter.time", counter);

            // Tagged CHARACTER. Gravity is off on its Rigidbody, while the ball's Rigidbody keeps
            // Unity's default of gravity on.
            Character character = Make<Character>("character", null, "CHARACTER");
            character.gameObject.AddComponent<Rigidbody>().useGravity = false;
            // The character's box is solid and the ball's is a trigger. Both are 0.5 on every
            // side, since no height is given.
            character.collider = Box(character, 0.5f, false);
            character.content = Make<Node>("character.content");
            character.shadow = new GameObject("character.shadow");
            character.shadow.transform.SetParent(character.transform, false);
            character.ball = Make<Ball>("ball", character);
            // The ball is a child of the character and keeps a back reference to it.
            character.ball.character = character;
            character.ball.gameObject.AddComponent<Rigidbody>();
            character.ball.gameObject.AddComponent<Renderer>();
            character.ball.collider = Box(character.ball, 0.5f, true);

            // Made without Make, so Elements is never handed the controller by the closing loop.
            // Every pool is created as its child.
            Elements elements = new GameObject("elements").AddComponent<Elements>();
            // Each pool is named after its prefab, for example pool.coin. The three decoration
            // pools each get their own prefab named decoration, so all three pools are named
            // pool.decoration.
            elements.plate = Pool(elements, PlatePrefab());
            // The coin is tagged COIN with a 1 × 1 × 1 trigger. The point and color prefabs get
            // triggers 2 wide and 0.1 high.
            elements.coin = Pool(elements, Prefab<Coin>("coin", "COIN", 1));
            elements.point = Pool(elements, Prefab<Node>("point", "POINT", 2, 0.1f));
            elements.color = Pool(elements, Prefab<Node>("color", "COLOR", 2, 0.1f));
            elements.currency = Pool(elements, Prefab<Node>("currency"));
            elements.pointDecoration = Pool(elements, Prefab<Node>("pointDecoration"));
            elements.colorDecoration = Pool(elements, Prefab<Node>("colorDecoration"));
            elements.boost = Pool(elements, Prefab<Boost>("boost"));
            elements.characterDecoration1 = Pool(elements, Prefab<CharacterDecoration1>("characterDecoration1"));
            elements.characterDecoration2 = Pool(elements, Prefab<CharacterDecoration2>("characterDecoration2"));
            elements.characterDecoration3 = Pool(elements, Prefab<CharacterDecoration3>("characterDecoration3"));
            elements.decoration1 = Pool(elements, Prefab<Decoration>("decoration"));
            elements.decoration2 = Pool(elements, Prefab<Decoration>("decoration"));
            elements.decoration3 = Pool(elements, Prefab<Decoration>("decoration"));
            // The element child is built under the prefab, so Instantiate copies it into every
            // pooled plate decoration.
            PlateDecoration plateDecoration = Prefab<PlateDecoration>("plateDecoration");
            plateDecoration.element = Make<Node>("element", plateDecoration);
            elements.plateDecoration = Pool(elements, plateDecoration);
            Text plateDecoration1 = Prefab<Text>("plateDecoration1");
            // Without this component, Text.SetText on a pooled copy would find no label and write
            // nothing.
            plateDecoration1.gameObject.AddComponent<UnityEngine.UI.Text>();
            elements.plateDecoration1 = Pool(elements, plateDecoration1);
            elements.wheelParticle = Pool(elements, Prefab<WheelParticle>("wheelParticle"));

            controllers.mission = Make<ControllerMissions>("missions");
            controllers.store = Make<ControllerStore>("store");
            controllers.applications = Make<ControllerApplications>("applications");
            controllers.notifications = Make<ControllerNotifications>("notifications");
            // The notifications start inactive, like the screens and popups below.
            controllers.notifications.score = Hidden<Notification>("notification.score");
            controllers.notifications.color = Hidden<Notification>("notification.color");
            controllers.notifications.mission = Hidden<Notification>("notification.mission");
            controllers.notifications.endless = Hidden<Notification>("notification.endless");

            Controller.Screens screens;
            screens.menu = Hidden<Screens.Screen>("screen.menu");
            screens.prepare = Hidden<Screens.Screen>("screen.prepare");
            screens.game = Hidden<Screens.Game>("screen.game");
            screens.game.score = Label("screen.game.score", screens.game);
            screens.game.best = Label("screen.game.best", screens.game);
            screens.finish = Hidden<Screens.Finish>("screen.finish");
            screens.finish.counterShareButton = 3;
            screens.revive = Hidden<Screens.Revive>("screen.revive");
            screens.store = Hidden<Screens.Store>("screen.store");
            // This label is the one that Program's select command prints after
            // Screens.Store.Select.
            screens.store.text = Label("screen.store.text", screens.store);
            screens.song = Hidden<Screens.Screen>("screen.song");
            screens.more = Hidden<Screens.Screen>("screen.more");
            screens.wheel = Hidden<Screens.Screen>("screen.wheel");
            screens.capture = Hidden<Screens.Screen>("screen.capture");
            screens.promotion = Hidden<Screens.Promotion>("screen.promotion");
            screens.promotion.text = Label("screen.promotion.text", screens.promotion);

            Controller.Popups popups;
            popups.process = Hidden<Process>("popup.process");
            popups.process.text = Label("popup.process.text", popups.process);
            popups.pause = Hidden<Popup>("popup.pause");
            popups.currency.mission = Hidden<Popup>("popup.currency.mission");

            // Made without Make, so the Controller is not in entities, and the loop below does not
            // give it a controller field.
            Controller controller = new GameObject("controller").AddComponent<Controller>();
            controller.screens = screens;
            controller.popups = popups;
            controller.cameras = cameras;
            controller.controllers = controllers;
            controller.character = character;
            controller.environment = environment;
            controller.generator = generator;
            controller.elements = elements;
            controller.control = control;
            controller.counter = counter;
            // Settings.GetController returns this Controller through the instance that
            // Settings.Awake sets.
            settings.controller = controller;

            // Type patterns hand the controller to each recorded Entity and each generator
            // Components; a component matching both gets it through both fields, and one matching
            // neither is skipped.
            foreach (Component entity in entities)
            {
                if (entity is Entity e) e.controller = controller;
                if (entity is Telretor.Application.Generators.Components c) c.controller = controller;
            }
            return controller;
        }

        /// <summary>
        /// Creates a GameObject holding one new T and records it in entities. The object's tag is
        /// left at its default when tag is null.
        /// </summary>
        static T Make<T>(string name, Component parent = null, string tag = null) where T : Component
        {
            GameObject gameObject = new GameObject(name);
            if (tag != null) gameObject.tag = tag;
            // SetParent with false keeps the local position, rotation and scale, so children start
            // at their parent's origin.
            if (parent != null) gameObject.transform.SetParent(parent.transform, false);
            T component = gameObject.AddComponent<T>();
            entities.Add(component);
            return component;
        }

        static T Hidden<T>(string name) where T : Component
        {
            T component = Make<T>(name);
            // Hidden only after AddComponent, so in Unity the component's Awake has already run on
            // an active object.
            component.gameObject.SetActive(false);
            return component;
        }

        /// <summary>
        /// Pairs a Telretor Text with the UnityEngine.UI.Text that it writes into, on one object.
        /// </summary>
        static Text Label(string name, Component parent)
        {
            Text text = Make<Text>(name, parent);
            text.gameObject.AddComponent<UnityEngine.UI.Text>();
            return text;
        }

        /// <summary>
        /// The size applies to x and z, and a height above 0 replaces the y size. For example,
        /// Box(c, 2, true, 0.1f) gives 2 × 0.1 × 2, and Box(c, 0.5f, false) gives 0.5 on every
        /// side.
        /// </summary>
        static BoxCollider Box(Component owner, float size, bool trigger, float height = 0)
        {
            BoxCollider box = owner.gameObject.AddComponent<BoxCollider>();
            box.size = new Vector3(size, height > 0 ? height : size, size);
            box.isTrigger = trigger;
            return box;
        }

        /// <summary>
        /// A prefab: an inactive object that the pools copy.
        /// </summary>
        static T Prefab<T>(string name, string tag = null, float box = 0, float height = 0) where T : Component
        {
            // Hidden goes through Make, so each prefab is in entities and gets the controller. The
            // copies made by Pool.Create with Instantiate are not in the list.
            T prefab = Hidden<T>(name);
            if (tag != null) prefab.gameObject.tag = tag;
            // A box of 0 adds no collider, while every prefab gets a Renderer.
            if (box > 0) Box(prefab, box, true, height);
            prefab.gameObject.AddComponent<Renderer>();
            return prefab;
        }

        static Pool Pool(Elements elements, Node prefab)
        {
            // The prefab stays where it was made, and only the pool sits under elements.
            Pool pool = Make<Pool>("pool." + prefab.name, elements);
            pool.prefab = prefab;
            return pool;
        }

        /// <summary>
        /// The plate: a trigger across the whole lane that the character enters over each plate,
        /// and the shape the ball lands on and the ray from the character finds.
        /// </summary>
        static Plate PlatePrefab()
        {
            // Tagged PLATE. collider1 is first made 1 × 4 × 1 and then widened to 40 on x, a thin
            // trigger wall 4 high and 1 deep.
            Plate plate = Prefab<Plate>("plate", "PLATE");
            plate.collider1 = Box(plate, 1, true, 4);
            plate.collider1.size = new Vector3(40, 4, 1);
            // The shape is a child tagged OBSTACLE, with its own 1 × 0.2 × 1 trigger that no field
            // keeps.
            plate.shape = Make<Node>("shape", plate, "OBSTACLE");
            plate.shape.gameObject.AddComponent<Renderer>();
            Box(plate.shape, 1, true, 0.2f);
            // The plane and tube are children too; only the tube gets a Renderer.
            plate.plane = Make<Node>("plane", plate);
            plate.tube = Make<Node>("tube", plate);
            plate.tube.gameObject.AddComponent<Renderer>();
            return plate;
        }
    }
}

-- BraroMex schema: every table and the seed rows; idempotent, run at start-up

CREATE TABLE IF NOT EXISTS department (id serial PRIMARY KEY, name text NOT NULL);
CREATE TABLE IF NOT EXISTS province (id serial PRIMARY KEY, department_id int NOT NULL REFERENCES department(id), name text NOT NULL);
CREATE TABLE IF NOT EXISTS district (id serial PRIMARY KEY, province_id int NOT NULL REFERENCES province(id), name text NOT NULL);
CREATE TABLE IF NOT EXISTS package (id serial PRIMARY KEY, name text NOT NULL, price numeric(12,2) NOT NULL);
CREATE TABLE IF NOT EXISTS type_payment (id serial PRIMARY KEY, name text NOT NULL, active boolean NOT NULL DEFAULT true);
CREATE TABLE IF NOT EXISTS type_purchase (id serial PRIMARY KEY, name text NOT NULL, discount_percent numeric(5,2) NOT NULL DEFAULT 0, affiliation boolean NOT NULL DEFAULT false);
CREATE TABLE IF NOT EXISTS type_purchase_wholesale (id serial PRIMARY KEY, name text NOT NULL, minimum_amount numeric(12,2) NOT NULL, discount_percent numeric(5,2) NOT NULL);
CREATE TABLE IF NOT EXISTS commission_rule (id serial PRIMARY KEY, bonus_type text NOT NULL, type_purchase_id int NOT NULL REFERENCES type_purchase(id), level int NOT NULL, percent numeric(5,2) NOT NULL);
CREATE TABLE IF NOT EXISTS network_period (id serial PRIMARY KEY, name text NOT NULL, start_date date NOT NULL, end_date date NOT NULL);

CREATE TABLE IF NOT EXISTS users (
    id serial PRIMARY KEY,
    first_name text NOT NULL,
    last_name text NOT NULL,
    document_number text NOT NULL UNIQUE,
    email text NOT NULL UNIQUE,
    phone text,
    birth_date date,
    address text,
    district_id int REFERENCES district(id),
    password_hash text NOT NULL,
    profile_image text,
    patron_id int REFERENCES users(id),
    package_id int REFERENCES package(id),
    network_period_id int REFERENCES network_period(id),
    active boolean NOT NULL DEFAULT true,
    created_at timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS user_network (id serial PRIMARY KEY, user_id int NOT NULL REFERENCES users(id), ancestor_id int NOT NULL REFERENCES users(id), level int NOT NULL, UNIQUE (user_id, ancestor_id));

CREATE TABLE IF NOT EXISTS store (
    id serial PRIMARY KEY,
    name text NOT NULL,
    address text,
    phone text,
    email text,
    district_id int REFERENCES district(id),
    bank_account text,
    is_warehouse boolean NOT NULL DEFAULT false,
    is_wholesale boolean NOT NULL DEFAULT false,
    commission_percent numeric(5,2) NOT NULL DEFAULT 0,
    active boolean NOT NULL DEFAULT true
);
CREATE TABLE IF NOT EXISTS product (
    id serial PRIMARY KEY,
    name text NOT NULL,
    description text,
    image text,
    price numeric(12,2) NOT NULL DEFAULT 0,
    wholesale_price numeric(12,2) NOT NULL DEFAULT 0,
    points int NOT NULL DEFAULT 0,
    active boolean NOT NULL DEFAULT true,
    created_at timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS store_inventory (id serial PRIMARY KEY, store_id int NOT NULL REFERENCES store(id), product_id int NOT NULL REFERENCES product(id), stock int NOT NULL DEFAULT 0, UNIQUE (store_id, product_id));
CREATE TABLE IF NOT EXISTS store_inventory_detail (id serial PRIMARY KEY, store_inventory_id int NOT NULL REFERENCES store_inventory(id), quantity int NOT NULL, stock_after int NOT NULL, description text, created_at timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS promotion_amount45 (id serial PRIMARY KEY, name text NOT NULL, amount numeric(12,2) NOT NULL, product_id int NOT NULL REFERENCES product(id), quantity int NOT NULL, start_date date NOT NULL, end_date date NOT NULL);

CREATE TABLE IF NOT EXISTS purchase (
    id serial PRIMARY KEY,
    user_id int NOT NULL REFERENCES users(id),
    store_id int NOT NULL REFERENCES store(id),
    type_purchase_id int NOT NULL REFERENCES type_purchase(id),
    type_payment_id int NOT NULL REFERENCES type_payment(id),
    network_period_id int NOT NULL REFERENCES network_period(id),
    total_amount numeric(12,2) NOT NULL,
    total_points int NOT NULL,
    status text NOT NULL DEFAULT 'Pending',
    shipping_status text NOT NULL DEFAULT 'Pending',
    payment_image text,
    operation_number text,
    deposit_date date,
    observation text,
    created_at timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS purchase_detail (id serial PRIMARY KEY, purchase_id int NOT NULL REFERENCES purchase(id), product_id int NOT NULL REFERENCES product(id), quantity int NOT NULL, unit_price numeric(12,2) NOT NULL, subtotal numeric(12,2) NOT NULL, points int NOT NULL, gift boolean NOT NULL DEFAULT false);
CREATE TABLE IF NOT EXISTS user_commission (id serial PRIMARY KEY, user_id int NOT NULL REFERENCES users(id), network_period_id int NOT NULL REFERENCES network_period(id), purchase_id int NOT NULL REFERENCES purchase(id), bonus_type text NOT NULL, amount numeric(12,2) NOT NULL, status text NOT NULL DEFAULT 'Pending', created_at timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS movement_of_committees (id serial PRIMARY KEY, user_id int NOT NULL REFERENCES users(id), amount numeric(12,2) NOT NULL, description text, bank_name text, account_number text, voucher_file text, status text NOT NULL DEFAULT 'Pending', observation text, created_at timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS commission_wholesale (id serial PRIMARY KEY, store_id int NOT NULL REFERENCES store(id), network_period_id int NOT NULL REFERENCES network_period(id), sales_amount numeric(12,2) NOT NULL, percent numeric(5,2) NOT NULL, amount numeric(12,2) NOT NULL, status text NOT NULL DEFAULT 'Pending');
CREATE TABLE IF NOT EXISTS movement_of_committees_wholesale (id serial PRIMARY KEY, store_id int NOT NULL REFERENCES store(id), amount numeric(12,2) NOT NULL, description text, bank_name text, account_number text, voucher_file text, status text NOT NULL DEFAULT 'Pending', observation text, created_at timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS order_wholesale (
    id serial PRIMARY KEY,
    store_id int NOT NULL REFERENCES store(id),
    type_purchase_wholesale_id int NOT NULL REFERENCES type_purchase_wholesale(id),
    total_amount numeric(12,2) NOT NULL,
    status text NOT NULL DEFAULT 'Pending',
    shipping_status text NOT NULL DEFAULT 'Pending',
    payment_image text,
    operation_number text,
    created_at timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS order_wholesale_detail (id serial PRIMARY KEY, order_wholesale_id int NOT NULL REFERENCES order_wholesale(id), product_id int NOT NULL REFERENCES product(id), quantity int NOT NULL, unit_price numeric(12,2) NOT NULL, subtotal numeric(12,2) NOT NULL);

CREATE TABLE IF NOT EXISTS file_type (id serial PRIMARY KEY, name text NOT NULL);
CREATE TABLE IF NOT EXISTS information_files (id serial PRIMARY KEY, title text NOT NULL, description text, file_name text, file_type_id int NOT NULL REFERENCES file_type(id), active boolean NOT NULL DEFAULT true, created_at timestamp NOT NULL DEFAULT now());
CREATE TABLE IF NOT EXISTS slider (id serial PRIMARY KEY, image text, title text, position int NOT NULL);
CREATE TABLE IF NOT EXISTS advertising (id serial PRIMARY KEY, image text, title text, position int NOT NULL);
CREATE TABLE IF NOT EXISTS application_log (id serial PRIMARY KEY, module text, action text, description text, created_at timestamp NOT NULL DEFAULT now());

-- The active period: the one whose dates contain today; the latest started when several do
CREATE OR REPLACE VIEW active_network_period AS
    SELECT id, name, start_date, end_date FROM network_period
    WHERE CURRENT_DATE BETWEEN start_date AND end_date
    ORDER BY start_date DESC, id DESC LIMIT 1;

-- Seed rows
INSERT INTO department (id, name) VALUES (1, 'Lima'), (2, 'Arequipa'), (3, 'Cusco') ON CONFLICT DO NOTHING;
INSERT INTO province (id, department_id, name) VALUES
    (1, 1, 'Lima'), (2, 1, 'Callao'), (3, 2, 'Arequipa'), (4, 2, 'Camana'), (5, 3, 'Cusco'), (6, 3, 'Urubamba')
    ON CONFLICT DO NOTHING;
INSERT INTO district (id, province_id, name) VALUES
    (1, 1, 'Miraflores'), (2, 1, 'San Isidro'), (3, 2, 'Bellavista'), (4, 2, 'La Perla'),
    (5, 3, 'Cayma'), (6, 3, 'Yanahuara'), (7, 4, 'Camana'), (8, 4, 'Samuel Pastor'),
    (9, 5, 'Wanchaq'), (10, 5, 'Santiago'), (11, 6, 'Urubamba'), (12, 6, 'Ollantaytambo')
    ON CONFLICT DO NOTHING;
INSERT INTO package (id, name, price) VALUES (1, 'Basic', 200), (2, 'Executive', 500), (3, 'Business', 1000) ON CONFLICT DO NOTHING;
INSERT INTO type_payment (id, name, active) VALUES (1, 'Bank deposit', true), (2, 'Cash', true), (3, 'Card', false) ON CONFLICT DO NOTHING;
INSERT INTO type_purchase (id, name, discount_percent, affiliation) VALUES (1, 'Affiliation', 0, true), (2, 'Repurchase', 20, false), (3, 'Consumer', 0, false) ON CONFLICT DO NOTHING;
INSERT INTO type_purchase_wholesale (id, name, minimum_amount, discount_percent) VALUES (1, 'Standard', 500, 10), (2, 'Premium', 2000, 20) ON CONFLICT DO NOTHING;
INSERT INTO commission_rule (id, bonus_type, type_purchase_id, level, percent) VALUES
    (1, 'PatronBonus', 1, 1, 10),
    (2, 'TeamBonus', 2, 1, 5), (3, 'TeamBonus', 2, 2, 3), (4, 'TeamBonus', 2, 3, 2),
    (5, 'RTIBonus', 2, 0, 5),
    (6, 'RetirementBonus', 1, 2, 3), (7, 'RetirementBonus', 1, 3, 2)
    ON CONFLICT DO NOTHING;
INSERT INTO store (id, name, is_warehouse, active) VALUES (1, 'Main warehouse', true, true) ON CONFLICT DO NOTHING;
INSERT INTO file_type (id, name) VALUES (1, 'Document'), (2, 'Video'), (3, 'Image') ON CONFLICT DO NOTHING;
INSERT INTO slider (id, image, title, position) VALUES (1, 'slider1.jpg', 'Welcome to BraroMex', 1), (2, 'slider2.jpg', 'Join our network', 2) ON CONFLICT DO NOTHING;
INSERT INTO advertising (id, image, title, position) VALUES (1, 'advertising1.jpg', 'New products', 1), (2, 'advertising2.jpg', 'Repurchase discounts', 2) ON CONFLICT DO NOTHING;

-- The store counter after the seeded main warehouse (stores are the only seeded table the API inserts into)
SELECT setval('store_id_seq', (SELECT MAX(id) FROM store));
